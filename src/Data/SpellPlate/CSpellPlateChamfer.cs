/*
 * Keeps one chamfered point of a sub-plate: integer coordinates x and y and an optional
 * DChamfering ch. The ChangeChamfering* setters forward edits to ch and return false when ch is
 * null; ChangeChamferingType is the only method here that creates or removes ch. Mirroring and
 * rotation move the point first and then, when ch is present, ask ch to follow.
 */
namespace Data.SpellPlate
{
	using UnityEngine;
	using Data.Common;

	/// <summary>
	/// [数据]可拼接的单张石材-复杂异形板材子板-倒角
	/// </summary>
	public class CSpellPlateChamfer : DBase
	{
		public int x;
		public int y;
		public DChamfering ch;

		public CSpellPlateChamfer()
		{
		}

		private CSpellPlateChamfer(int x, int y, DChamfering ch)
		{
			this.x = x;
			this.y = y;
			this.ch = ch;
		}

		public static CSpellPlateChamfer Create(int x, int y, DChamfering ch)
		{
			return new CSpellPlateChamfer(x, y, ch);
		}

		/// <summary>
		/// Treats a null ch and a ch of type ChamferingType_none the same way, as no chamfer.
		/// </summary>
		public bool CheckHaveCham()
		{
			if (this.ch == null)
			{
				return false;
			}
			if (this.ch.t == (int)ChamferingType.ChamferingType_none)
			{
				return false;
			}
			return true;
		}

		public void SetPointChamCut(int x, int y)
		{
			this.x = x;
			this.y = y;
		}

		/// <summary>
		/// Setting none drops ch and returns true only if one existed. Any other type creates ch
		/// when it is missing, and otherwise takes its result from ch.ChangeType.
		/// </summary>
		public bool ChangeChamferingType(ChamferingType t)
		{
			if (t == ChamferingType.ChamferingType_none)
			{
				if (this.ch != null)
				{
					this.ch = null;
					return true;
				}
			}
			else
			{
				if (this.ch == null)
				{
					this.ch = DChamfering.Create(t);
					return true;
				}
				return this.ch.ChangeType(t);
			}
			return false;
		}

		/// <summary>
		/// Returns false when there is no chamfer, so an arc radius can only be set after
		/// ChangeChamferingType has created one.
		/// </summary>
		public bool ChangeChamferingArcR(int i)
		{
			if (this.ch == null)
			{
				return false;
			}
			return this.ch.ChangeArcR(i);
		}

		public bool ChangeChamferingArcNum(int i)
		{
			if (this.ch == null)
			{
				return false;
			}
			return this.ch.ChangeArcNum(i);
		}

		public bool ChangeChamferingUnArcR(int i)
		{
			if (this.ch == null)
			{
				return false;
			}
			return this.ch.ChangeUnArcR(i);
		}

		public bool ChangeChamferingUnArcNum(int i)
		{
			if (this.ch == null)
			{
				return false;
			}
			return this.ch.ChangeUnArcNum(i);
		}

		public bool ChangeChamferingCutPL(int i)
		{
			if (this.ch == null)
			{
				return false;
			}
			return this.ch.ChangeCutPL(i);
		}

		public bool ChangeChamferingCutNL(int i)
		{
			if (this.ch == null)
			{
				return false;
			}
			return this.ch.ChangeCutNL(i);
		}

		public bool ChangeChamferingOrthogonalPL(int i)
		{
			if (this.ch == null)
			{
				return false;
			}
			return this.ch.ChangeOrthogonalPL(i);
		}

		public bool ChangeChamferingOrthogonalNL(int i)
		{
			if (this.ch == null)
			{
				return false;
			}
			return this.ch.ChangeOrthogonalNL(i);
		}

		public void SetChamParameterString(string s)
		{
			if (this.ch == null)
			{
				return;
			}
			this.ch.SetChamParameterString(s);
		}

		/// <summary>
		/// Reflects target across center: for target 30 and center 100, 100 - (30 - 100) gives 170.
		/// </summary>
		static int Mirror(int target, int center)
		{
			return center - (target - center);
		}

		public void MirrorX(int center)
		{
			this.x = Mirror(this.x, center);
			if (this.ch == null)
			{
				return;
			}
			this.ch.MirrorX();
		}

		public void MirrorY(int center)
		{
			this.y = Mirror(this.y, center);
			if (this.ch == null)
			{
				return;
			}
			this.ch.MirrorY();
		}

		public void Rotate(UnityEngine.Vector2 c, int angle)
		{
			// Rotates about c and then rounds to whole units because the coordinates are ints; ch
			// is rotated with the same center and angle.
			UnityEngine.Vector2 v = P2.Rotate(new UnityEngine.Vector2(this.x, this.y), c, angle);
			this.x = Mathf.RoundToInt(v.x);
			this.y = Mathf.RoundToInt(v.y);
			if (this.ch == null)
			{
				return;
			}
			this.ch.Rotate(c, angle);
		}

		/// <summary>
		/// Maps the point from the template bounds to the new bounds through DJGG. Unlike the
		/// mirror and rotate methods, it leaves ch unchanged.
		/// </summary>
		public void DoTransformData(Data.Common.DJGG jgg, float template_minx, float template_maxx, float template_miny, float template_maxy,
			float new_minx, float new_maxx, float new_miny, float new_maxy)
		{
			UnityEngine.Vector2 v = new Vector2(this.x, this.y);
			v = Data.Common.DJGG.DoTransformData(jgg, v, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
			this.x = Mathf.RoundToInt(v.x);
			this.y = Mathf.RoundToInt(v.y);
		}
	}
}
