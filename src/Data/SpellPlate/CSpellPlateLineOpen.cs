/*
 * Defines open lines and the closed and open lines used by cuts. CSpellPlateLineOpen forwards
 * type, parameter and endpoint edits to its DOpenLine. CSpellPlateLineCutClose and
 * CSpellPlateLineCutOpen add moving, mirroring and rotation, and the cut open line also carries an
 * integer id. The cut classes are built through static Create methods, and each forwarding call
 * does nothing while line is null.
 */
namespace Data.SpellPlate
{
	using UnityEngine;
	using Data.Common;

	/// <summary>
	/// [数据] 可拼接的单张石材-打开线（拉线挖孔等功能使用的线）
	/// </summary>
	public class CSpellPlateLineOpen : CSpellPlateLine
	{
		public DOpenLine line;

		public CSpellPlateLineOpen()
		{
		}

		/// <summary>
		/// Unlike the closed line, this does not check the range of the type before forwarding it.
		/// </summary>
		public void ChangeLineType(EnumLineType t)
		{
			if (this.line == null)
			{
				return;
			}
			this.line.ChangeLineType(t);
		}

		public void ChangeParString(string par)
		{
			if (this.line == null)
			{
				return;
			}
			this.line.ChangeParString(par);
		}

		public void ChangeStart(Vector2 v)
		{
			if (this.line == null)
			{
				return;
			}
			this.line.ChangeStart(v);
		}

		public void ChangeEnd(Vector2 v)
		{
			if (this.line == null)
			{
				return;
			}
			this.line.ChangeEnd(v);
		}
	}


	/// <summary>
	/// [数据] 可拼接的单张石材-双端线（挖空中被切线 CSpellPlateCutLine）的闭合线
	/// </summary>
	public class CSpellPlateLineCutClose : CSpellPlateLineClose
	{
		public CSpellPlateLineCutClose()
		{
		}

		/// <summary>
		/// Private, so callers go through Create; the line is built from the given LineClose by
		/// DCloseLine.Create.
		/// </summary>
		CSpellPlateLineCutClose(LineClose line)
		{
			this.line = DCloseLine.Create(line);
		}

		public static CSpellPlateLineCutClose Create(LineClose line)
		{
			return new CSpellPlateLineCutClose(line);
		}

		/// <summary>
		/// Shifts the whole closed line by dpos.
		/// </summary>
		public void Move(UnityEngine.Vector2 dpos)
		{
			if (this.line == null)
			{
				return;
			}
			this.line.Move(dpos);
		}

		public void MirrorX(int center)
		{
			if (this.line == null)
			{
				return;
			}
			this.line.MirrorX(center);
		}

		public void MirrorY(int center)
		{
			if (this.line == null)
			{
				return;
			}
			this.line.MirrorY(center);
		}

		public void Rotate(UnityEngine.Vector2 c, int angle)
		{
			if (this.line == null)
			{
				return;
			}
			this.line.Rotate(c, angle);
		}
	}


	/// <summary>
	/// [数据] 可拼接的单张石材-双端线（挖空中被切线 CSpellPlateCutLine 的开放线）
	/// </summary>
	public class CSpellPlateLineCutOpen : CSpellPlateLineOpen
	{
		/// <summary>
		/// -1 is the id of a line built without one, for example through the parameterless
		/// constructor.
		/// </summary>
		public int id = -1;

		public CSpellPlateLineCutOpen()
		{
		}

		CSpellPlateLineCutOpen(int id)
		{
			this.id = id;
		}

		CSpellPlateLineCutOpen(int id, LineOpen l)
		{
			this.id = id;
			this.line = DOpenLine.Create(l);
		}

		/// <summary>
		/// Builds the line and gives it a new skirting sized gt_w by gt_h, using the e_type_rect_tu
		/// profile.
		/// </summary>
		CSpellPlateLineCutOpen(int id, LineOpen l, int gt_w, int gt_h)
		{
			this.id = id;
			this.line = DOpenLine.Create(l);
			this.gt = new CSpellPlateGT(gt_w, gt_h);
		}

		/// <summary>
		/// Both branches set id and line the same way. Only a non-null m contributes its gt, and
		/// that assignment shares the reference with m.
		/// </summary>
		CSpellPlateLineCutOpen(CSpellPlateLineCutOpen m, int id, LineOpen l)
		{
			if (m == null)
			{
				this.id = id;
				this.line = DOpenLine.Create(l);
			}
			else
			{
				this.id = id;
				this.line = DOpenLine.Create(l);
				this.gt = m.gt;
			}
		}

		CSpellPlateLineCutOpen(int id, int type, UnityEngine.Vector2 start, UnityEngine.Vector2 end, string par_string)
		{
			this.id = id;
			this.line = DOpenLine.Create(type, start, end, par_string);
		}

		CSpellPlateLineCutOpen(int id, int type, DPoint2 start, DPoint2 end, string par_string)
		{
			this.id = id;
			this.line = DOpenLine.Create(type, start, end, par_string);
		}

		public static CSpellPlateLineCutOpen Create(int id)
		{
			return new CSpellPlateLineCutOpen(id);
		}

		public static CSpellPlateLineCutOpen Create(int id, LineOpen l)
		{
			return new CSpellPlateLineCutOpen(id, l);
		}

		public static CSpellPlateLineCutOpen Create(int id, LineOpen l, int gt_w, int gt_h)
		{
			return new CSpellPlateLineCutOpen(id, l, gt_w, gt_h);
		}

		public static CSpellPlateLineCutOpen Create(int id, int type, UnityEngine.Vector2 start, UnityEngine.Vector2 end, string par_string)
		{
			return new CSpellPlateLineCutOpen(id, type, start, end, par_string);
		}

		public static CSpellPlateLineCutOpen Create(int id, int type, DPoint2 start, DPoint2 end, string par_string)
		{
			return new CSpellPlateLineCutOpen(id, type, start, end, par_string);
		}

		/// <summary>
		/// A null m falls back to Create(id, l). Otherwise the constructor receives the result of
		/// Tool.Copy.CopyData on m, so the new line takes gt from that result and not from m
		/// itself.
		/// </summary>
		public static CSpellPlateLineCutOpen Create(CSpellPlateLineCutOpen m, int id, LineOpen l)
		{
			if (m == null)
			{
				return Create(id, l);
			}
			return new CSpellPlateLineCutOpen(Tool.Copy.CopyData<CSpellPlateLineCutOpen>(m), id, l);
		}

		public int GetLineID()
		{
			return this.id;
		}

		public void Replace(int id)
		{
			this.id = id;
		}

		/// <summary>
		/// A null l is ignored and the current line is kept; otherwise line is rebuilt from l.
		/// </summary>
		public void Replace(LineOpen l)
		{
			if (l == null)
			{
				return;
			}
			this.line = DOpenLine.Create(l);
		}

		public void MirrorX(int center)
		{
			if (this.line == null)
			{
				return;
			}
			this.line.MirrorX(center);
		}

		public void MirrorY(int center)
		{
			if (this.line == null)
			{
				return;
			}
			this.line.MirrorY(center);
		}

		public void Rotate(UnityEngine.Vector2 c, int angle)
		{
			if (this.line == null)
			{
				return;
			}

			this.line.Rotate(c, angle);
		}

		public void DoTransformData(Data.Common.DJGG jgg, float template_minx, float template_maxx, float template_miny, float template_maxy,
						float new_minx, float new_maxx, float new_miny, float new_maxy)
		{
			if (this.line != null)
			{
				this.line.DoTransformData(jgg, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
			}
		}
	}
}
