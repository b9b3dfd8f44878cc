/*
 * Describes how one mesh is surfaced. It holds a list of products, each with a texture ID and a
 * material name; an optional CWay with jigsaw, gap, rotation, start-offset and zoom settings; and
 * a list of CMeshModel wrappers around component models. Getters read through to these parts and
 * fall back to fixed defaults when a part is missing. Setters create the missing list or CWay on
 * demand and forward the call. Texture and component ID collection and ID replacement walk the
 * base data, then the products, then the models, then the CWay. CMeshModel wraps one component
 * model and edits its spell-plate data in place by mirroring or turning it.
 */
using UnityEngine;
using System.Collections.Generic;
using Data.Common;

namespace Data.House.Client {
    public class CMeshBusiness : DBase {
        /// <summary>
        /// Null means no jigsaw or UV settings are stored; the getters then return defaults, and
        /// SetJigsawType(0) resets the object to this state.
        /// </summary>
        public CWay way;
        public List<DProduct> products = new List<DProduct>();
		/// <summary>
		/// SetMeshModel writes only the first entry, and the spell-plate check reads only the first
		/// entry; the mirror and rotate tools visit every entry.
		/// </summary>
		public List<CMeshModel> coms;

        public CMeshBusiness() {
            products = new List<DProduct>();
			coms = new List<CMeshModel>();
        }

        /// <summary>
        /// Appends to the caller's list rather than clearing it, so IDs from several objects can be
        /// gathered into one list; null entries in either list are skipped.
        /// </summary>
        public override void GetTextureIDs(ref List<long> ids) {
            base.GetTextureIDs(ref ids);
            if(products != null) {
                for(int i = 0; i < products.Count; ++ i) {
                    DProduct c = products[i];
                    if(c != null) {
                        c.GetTextureIDs(ref ids);
                    }
                }
            }
            if(coms != null) {
                for(int i = 0; i < coms.Count; ++ i) {
                    if(coms[i] != null) {
                        coms[i].GetTextureIDs(ref ids);
                    }
                }
            }
            if(way != null) {
                way.GetTextureIDs(ref ids);
            }
        }

        public override void GetComponentIDs (ref List<long> ids) {
            base.GetComponentIDs (ref ids);
            if(products != null) {
                for(int i = 0; i < products.Count; ++ i) {
                    DProduct c = products[i];
                    if(c != null) {
                        c.GetComponentIDs(ref ids);
                    }
                }
            }
			if(coms != null) {
                for(int i = 0; i < coms.Count; ++ i) {
                    if(coms[i] != null) {
                        coms[i].GetComponentIDs(ref ids);
                    }
                }
            }
            if(way != null) {
                way.GetComponentIDs(ref ids);
            }
        }

        /// <summary>
        /// Forwards the same old and new IDs to the base, to each non-null product and model, and
        /// to the CWay, so one call remaps the whole tree.
        /// </summary>
        public override void ReplaceID(long oldid, long newid) {
            base.ReplaceID(oldid, newid);
            if(products != null) {
                for(int i = 0; i < products.Count; ++ i) {
                    DProduct c = products[i];
                    if(c != null) {
                        c.ReplaceID(oldid, newid);
                    }
                }
            }
			if(coms != null) {
                for(int i = 0; i < coms.Count; ++ i) {
                    if(coms[i] != null) {
                        coms[i].ReplaceID(oldid, newid);
                    }
                }
            }
            if(way != null) {
                way.ReplaceID(oldid, newid);
            }
        }

        /// <summary>
        /// Each GetCreate helper replaces a null field with a new empty object and returns the
        /// field, so callers can add to the result directly.
        /// </summary>
        public List<DProduct> GetCreateProducts() {
            if(products == null) {
                products = new List<DProduct>();
            }
            return products;
        }

		public CWay GetCreateCWay() {
            if(way == null) {
                way = new CWay();
            }
            return way;
        }

		public List<CMeshModel> GetCreateModels() {
            if(coms == null) {
                coms = new List<CMeshModel>();
            }
            return coms;
        }

        /// <summary>
        /// The index is a byte, so at most 256 slots are reachable. A null list, an index past the
        /// end or a null slot each give null without creating anything; with two products, index 2
        /// returns null.
        /// </summary>
        public long? GetProductTextureID(byte index) {
            if(products == null) {
                return null;
            }
            if(products.Count <= index) {
                return null;
            }
            if(products[index] == null) {
                return null;
            }
            return products[index].GetProductTextureID();
        }

        public string GetProductMaterialName(byte index) {
            if(products == null) {
                return string.Empty;
            }
            if(products.Count <= index) {
                return string.Empty;
            }
            if(products[index] == null) {
                return string.Empty;
            }
            return products[index].GetProductMaterialName();
        }

        /// <summary>
        /// Without a CWay the type is 0, which is the value that CJigsaw-style checks treat as no
        /// jigsaw.
        /// </summary>
        public int GetJigsawType() {
            if(way == null) {
                return 0;
            }
            return way.GetJigsawType();
        }

        public string GetJigsawPar() {
            if(way == null) {
                return "";
            }
            return way.GetJigsawPar();
        }

        public long? GetGapProductTextureID() {
            if(way == null) {
                return null;
            }
            return way.GetGapProductTextureID();
        }
        
        public string GetGapProductMaterialName() {
            if(way == null) {
                return string.Empty;
            }
            return way.GetGapProductMaterialName();
        }

        public float GetRoatate() {
            if(way == null) {
                return 0.0f;
            }
            return way.GetRoatate();
        }

        public float GetStartU() {
            if(way == null) {
                return 0.0f;
            }
            return way.GetStartU();
        }

        public float GetStartV() {
            if(way == null) {
                return 0.0f;
            }
            return way.GetStartV();
        }

        /// <summary>
        /// Zoom defaults to 1 when no CWay exists, while rotation and start offsets default to 0.
        /// </summary>
        public float GetZoomU() {
            if(way == null) {
                return 1.0f;
            }
            return way.GetZoomU();
        }

        public float GetZoomV() {
            if(way == null) {
                return 1.0f;
            }
            return way.GetZoomV();
        }
        
        public Vector2 GetStartUV() {
            if(way == null) {
                return Vector2.zero;
            }
            return way.GetStartUV();
        }

        /// <summary>
        /// Returns the live list, which may be null; unlike GetCreateModels, it never creates one.
        /// </summary>
        public List<CMeshModel> GetHQB() {
            return coms;
        }

		public bool CheckHaveBusinessModel() {
            if(coms == null || coms.Count == 0) {
                return false;
            }
            return true;
        }

		/// <summary>
		/// Only coms[0] is checked, so a spell-plate model in a later slot does not count.
		/// </summary>
		public bool CheckHaveBusinessModelIsSpellPlate() {
            if(coms == null || coms.Count == 0) {
                return false;
            }
            return coms[0].CheckHaveBusinessModelIsSpellPlate();
        }

        public bool CheckIsJigsaw() {
            if(way == null) {
                return false;
            }
            return way.CheckIsJigsaw();
        }

        public bool CheckIsZoom() {
            if(way == null) {
                return false;
            }
            return way.CheckIsZoom();
        }

        /// <summary>
        /// Grows the list by one product per recursive call until the index exists. With an empty
        /// list and index 2, three products are appended and then slot 2 is set. A null slot inside
        /// the range is replaced by a DProduct from its constructor, not from DProduct.Create.
        /// Returns whatever SetSProduct reports.
        /// </summary>
        public bool SetProduct(long p_id, string mat_name, byte index = 0) {
            List<DProduct> ps = GetCreateProducts();
            if(ps == null) {
                return false;
            }
            if(ps.Count <= index) {
                DProduct p = DProduct.Create();
                ps.Add (p);
                return SetProduct(p_id, mat_name, index);
            }
            if(ps[index] == null) {
                ps[index] = new DProduct();
            }
            return ps[index].SetSProduct(p_id, mat_name);
        }

        /// <summary>
        /// Uses the same growth and null-slot handling as SetProduct, but writes only the texture
        /// ID of the chosen product.
        /// </summary>
        public bool SetTextureID(long p_id, byte index = 0) {
            List<DProduct> ps = GetCreateProducts();
            if(ps == null) {
                return false;
            }
            if(ps.Count <= index) {
                DProduct p = DProduct.Create();
                ps.Add (p);
                return SetTextureID(p_id, index);
            }
            if(ps[index] == null) {
                ps[index] = new DProduct();
            }
            return ps[index].SetTextureID(p_id);
        }

        public bool SetMaterialName(string mat_name, byte index = 0) {
            List<DProduct> ps = GetCreateProducts();
            if(ps == null) {
                return false;
            }
            if(ps.Count <= index) {
                DProduct p = DProduct.Create();
                ps.Add (p);
                return SetMaterialName(mat_name, index);
            }
            if(ps[index] == null) {
                ps[index] = new DProduct();
            }
            return ps[index].SetMaterialName(mat_name);
            
        }

        /// <summary>
        /// Type 0 drops the whole CWay, which also discards the gap product, rotation, offsets and
        /// zoom; it returns true only if there was a CWay to drop. Any other value creates the CWay
        /// if needed and returns whether its type changed.
        /// </summary>
        public bool SetJigsawType(int v) {
            if(v == 0) {
                if(way == null) {
                    return false;
                }
                way = null;
                return true;
            }
            CWay wy = GetCreateCWay();
            if(wy == null) {
                return false;
            }
            return wy.SetJigsawType(v);
        }

        /// <summary>
        /// These setters create a CWay if none exists, so setting a gap, rotation, offset or zoom
        /// makes the way field non-null even while the jigsaw type stays 0.
        /// </summary>
        public bool SetJigsawPar(string s) {
            CWay wy = GetCreateCWay();
            if(wy == null) {
                return false;
            }
            return wy.SetJigsawPar(s);
        }

        public bool SetGapProduct(long p_id, string mat_name) {
            CWay wy = GetCreateCWay();
            if(wy == null) {
                return false;
            }
            return wy.SetGapProduct(p_id, mat_name);
        }

        public bool SetGapTextureID(long tid) {
            CWay wy = GetCreateCWay();
            if(wy == null) {
                return false;
            }
            return wy.SetGapTextureID(tid);
        }

        public bool SetGapMaterialName(string mat_name) {
            CWay wy = GetCreateCWay();
            if(wy == null) {
                return false;
            }
            return wy.SetGapMaterialName(mat_name);
        }

        public bool SetRoatate(float v) {
            CWay wy = GetCreateCWay();
            if(wy == null) {
                return false;
            }
            return wy.SetRoatate(v);
        }

        public bool SetStartU(float v) {
            CWay wy = GetCreateCWay();
            if(wy == null) {
                return false;
            }
            return wy.SetStartU(v);
        }
        public bool SetStartV(float v) {
            CWay wy = GetCreateCWay();
            if(wy == null) {
                return false;
            }
            return wy.SetStartV(v);
        }

        public bool SetStartUV(Vector2 v) {
            CWay wy = GetCreateCWay();
            if(wy == null) {
                return false;
            }
            return wy.SetStartUV(v);
        }

        public bool SetZoomU(float v) {
            CWay wy = GetCreateCWay();
            if(wy == null) {
                return false;
            }
            return wy.SetZoomU(v);
        }

        public bool SetZoomV(float v) {
            CWay wy = GetCreateCWay();
            if(wy == null) {
                return false;
            }
            return wy.SetZoomV(v);
        }
		
		/// <summary>
		/// Only slot 0 is used. An empty list gets a new wrapper, a null slot is replaced, and
		/// otherwise the existing wrapper's component is swapped in place. Once the list exists,
		/// the method always returns true.
		/// </summary>
		public bool SetMeshModel(ModelClass.ComponentModel com) {
			List<CMeshModel> cmhs = GetCreateModels();
			if(cmhs == null) {
				return false;
			}
			if(cmhs.Count == 0) {
                cmhs.Add(new CMeshModel(com));
			}else{
                if(cmhs[0] == null){
                    cmhs[0] = new CMeshModel(com);
                }else{
				    cmhs[0].com = com;
                }
			}
			return true;
		}

		public void AddValueRotate(int angle) {
			CWay wy = GetCreateCWay();
            if(wy == null) {
                return ;
            }
			wy.AddValueRotate(angle);
		}

		/// <summary>
		/// Removes every model, not just the first, and returns false when there was nothing to
		/// remove.
		/// </summary>
		public bool DeleteBusinessModel() {
			List<CMeshModel> cmhs = GetCreateModels();
			if(cmhs == null || cmhs.Count == 0) {
				return false;
			}
			cmhs.Clear();
			return true;
		}

        public bool ClearJigsaw() {
            if(way == null) {
                return false;
            }
            return way.ClearJigsaw();
        }

		#region 工具
		/// <summary>
		/// Mirroring works on each model's spell-plate data, not on the CWay's UV settings. An
		/// empty or missing list makes the call a no-op, although a missing list is still created
		/// empty.
		/// </summary>
		public void MirrorXMeshModel() {
			List<CMeshModel> cmhs = GetCreateModels();
			if(cmhs == null || cmhs.Count == 0) {
				return;
			}
			for(int i = 0; i < cmhs.Count; ++ i) {
                cmhs[i]?.MirrorXMeshModel();
			}
		}
        public void MirrorYMeshModel() {
            List<CMeshModel> cmhs = GetCreateModels();
            if(cmhs == null || cmhs.Count == 0) {
                return;
            }
            for(int i = 0; i < cmhs.Count; ++ i) {
                cmhs[i]?.MirrorYMeshModel();
            }
        }
        /// <summary>
        /// When the first model is a spell plate, each model's plate data is turned. Otherwise the
        /// turn is stored as 90 more degrees on the CWay, which is created if missing.
        /// </summary>
        public void RotateMeshModel() {

            if(CheckHaveBusinessModelIsSpellPlate()){
                List<CMeshModel> cmhs = GetCreateModels();
			    if(cmhs == null || cmhs.Count == 0) {
				    return;
			    }
                for(int i = 0; i < cmhs.Count; ++ i) {
                    cmhs[i]?.RotateMeshModel();
                }
            }else{
                AddValueRotate(90);
            }
        }
        

        /// <summary>
        /// The mirror centre is passed to the CWay unchanged; a CWay is created first if none
        /// exists.
        /// </summary>
        public void MirrorXUV(int center) {
            CWay wy = GetCreateCWay();
            if(wy == null) {
                return ;
            }
            wy.MirrorXUV(center);
        }

        public void MirrorYUV(int center) {
            CWay wy = GetCreateCWay();
            if(wy == null) {
                return ;
            }
            wy.MirrorYUV(center);
        }

        /// <summary>
        /// Passes the first product, or null when there is none, so the CWay can take it into
        /// account while turning.
        /// </summary>
        public void RotateUV(Vector2 c, int angle) {
            CWay wy = GetCreateCWay();
            if(wy == null) {
                return ;
            }
            DProduct p = null;
            if(products != null && products.Count > 0) {
                p = products[0];
            }
            wy.RotateUV(p, c, angle);
        }

        /// <summary>
        /// Does nothing unless there is at least one product; the first product is handed to the
        /// CWay together with the template and new bounds.
        /// </summary>
        public void DoTransformDataUV(DJGG jgg, float template_minx, float template_maxx, float template_miny, float template_maxy, float new_minx, float new_maxx, float new_miny, float new_maxy) {
            if(products == null) {
                return;
            }
            if(products.Count == 0) {
                return;
            }
            CWay wy = GetCreateCWay();
            if(wy == null) {
                return ;
            }
            wy.DoTransformDataUV(jgg, products[0], template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
        }

		#endregion
    }
	/// <summary>
	/// Wraps one component model so it can sit in CMeshBusiness.coms and take part in the same ID
	/// walks.
	/// </summary>
	public class CMeshModel : DBase {
		public ModelClass.ComponentModel com;

		public CMeshModel() {
		}


		public CMeshModel(ModelClass.ComponentModel com) {
            this.com = com;
		}

		/// <summary>
		/// After the base collection, passes com to the GetTextureIDs overload that takes a
		/// component model.
		/// </summary>
		public override void GetTextureIDs(ref List<long> ids) {
            base.GetTextureIDs(ref ids);
            GetTextureIDs(this.com, ref ids);
        }

        public override void GetComponentIDs (ref List<long> ids) {
            base.GetComponentIDs (ref ids);
            GetComponentIDs(this.com, ref ids);
        }

        /// <summary>
        /// The texture IDs inside com are remapped too; the component takes (newid, oldid).
        /// </summary>
        public override void ReplaceID(long oldid, long newid) {
            base.ReplaceID(oldid, newid);
            if (this.com != null)
                this.com.ChangeTextureID(newid, oldid);
        }

		/// <summary>
		/// Creates an empty component model on first access, so callers can edit the result without
		/// a null check.
		/// </summary>
		public ModelClass.ComponentModel GetComponentModel()
        {
            if (this.com == null) {
                this.com = new ModelClass.ComponentModel();
            }
            return this.com;
        }

        public bool CheckHaveBusinessModelIsSpellPlate() {
            if(this.com == null) {
                return false;
            }
            // Compares the component's ID with one fixed ID; no other component counts as a spell
            // plate here.
            return this.com.GetID() == 282868;
        }

		/// <summary>
		/// Mirrors each model base's spell plate across half its width and stores it back with
		/// SetCSpellPlate; bases with no plate are left alone.
		/// </summary>
		public void MirrorXMeshModel() {
			if(this.com == null) {
				return;
			}
            if(this.com.modelBases != null) {
                for(int j = 0; j < this.com.modelBases.Count; ++ j) {
                    ModelClass.ModelBaseData m = this.com.modelBases[j];
                    if(m != null) {
                        Data.SpellPlate.CSpellPlate cs = m.GetCSpellPlate();
                        if(cs != null) {
                            cs.MirrorX(cs.width / 2);
                            m.SetCSpellPlate(cs);
                        }
                    }
                }
            }
            return ;
		}

        public void MirrorYMeshModel() {
            if(this.com == null) {
                return;
            }
            if(this.com.modelBases != null) {
                for(int j = 0; j < this.com.modelBases.Count; ++ j) {
                    ModelClass.ModelBaseData m = this.com.modelBases[j];
                    if(m != null) {
                        Data.SpellPlate.CSpellPlate cs = m.GetCSpellPlate();
                        if(cs != null) {
                            cs.MirrorY(cs.height / 2);
                            m.SetCSpellPlate(cs);
                        }
                    }
                }
            }
            return ;
        }

        /// <summary>
        /// Turns each spell plate 90 degrees about its centre, then maps the result back into
        /// 0..width by 0..height and stores it with SetCSpellPlate.
        /// </summary>
        public void RotateMeshModel() {
            if(this.com == null) {
                return;
            }
            if(this.com.modelBases != null) {
                for(int j = 0; j < this.com.modelBases.Count; ++ j) {
                    ModelClass.ModelBaseData m = this.com.modelBases[j];
                    if(m != null) {
                        Data.SpellPlate.CSpellPlate cs = m.GetCSpellPlate();
                        if(cs != null) {
                            float minx = 0;
                            float maxx = cs.width;
                            float miny = 0;
                            float maxy = cs.height;
                            float centerx = (minx + maxx) * .5f;
                            float centery = (miny + maxy) * .5f;
                            Vector2 c = new Vector2(centerx, centery);
                            cs.Rotate(c, 90);
                            // The source box keeps the centre but swaps the half-width and
                            // half-height. For example, width 200 and height 100 give centre (100,
                            // 50), templatedx 100 and templatedy 50. The box x 50..150, y -50..150
                            // is then mapped onto x 0..200, y 0..100.
                            float templatedx = (maxx - minx) * .5f;
                            float templatedy = (maxy - miny) * .5f;
                            cs.DoTransformData(centerx - templatedy, centerx + templatedy, centery - templatedx, centery + templatedx, 
                                minx, maxx, miny, maxy);
                            m.SetCSpellPlate(cs);
                        }
                    }
                }
            }
        }
	}
}
