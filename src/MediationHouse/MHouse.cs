/*
 * Plain data holders that describe a house for Help.HouseReplaceApply. MHouse bundles walls, doors
 * and windows, straight prisms and the ground and ceiling products, and the other classes each
 * carry one item.
 */
using Data.Common;
using Data.House.Client;
using ModelClass;
using System.Collections.Generic;
using UnityEngine;

namespace MediationHouse
{
    public class MHouse
    {

        /// <summary>
        /// 墙 line 不会为空。
        /// 需要通过 line 匹配对它们进行内部处理
        /// </summary>
        public List<MWall> walls;

        /// <summary>
        /// dw.pos 需要通过位置匹配对它们进行内部处理
        /// </summary>
        public List<MDW> dws;


        /// <summary>
        /// 柱子等物体
        /// </summary>
        public List<MStraightPrism> sp;


        /// <summary>
        /// mesh_business 可以直接使用 p.类型。用它来创建实例就好
        /// </summary>
        public DProduct ground;


        /// <summary>
        /// mesh_business 可以直接使用 p.类型。用它来创建实例就好
        /// </summary>
        public DProduct ceiling;

        /// <summary>
        /// sp may be omitted. A null sp means HouseReplaceApply builds no prisms, and a null walls
        /// list means it builds neither walls nor doors and windows.
        /// </summary>
        public MHouse(List<MWall> walls,
                      List<MDW> dws,
                      DProduct ground,
                      DProduct ceiling,
                      List<MStraightPrism> sp = null)
        {
            this.walls = walls;
            this.dws = dws;
            this.ground = ground;
            this.ceiling = ceiling;
            this.sp = sp;
        }
    }

    public class MWall
    {
        /// <summary>
        /// Passed as the thickness of every CCenterLine built from this wall's pieces.
        /// </summary>
        public int thickness;


        /// <summary>
        /// Used as a dictionary key, so a later wall whose line equals an earlier one is ignored.
        /// </summary>
        public LineOpen line;


        /// <summary>
        /// MeshBusiness 可直接使用 p.类型。用它来创建实例就好
        /// </summary>
        public DProduct p;

        public MWall(int thickness,
                     LineOpen line,
                     DProduct p)
        {
            this.thickness = thickness;
            this.line = line;
            this.p = p;
        }
    }

    public class MDW
    {
        public DWGJType type;

        /// <summary>
        /// Matched to a wall piece through CheckAtLine with tolerance 50. Its rounded distance from
        /// that piece's start becomes the opening's offset.
        /// </summary>
        public Vector2 pos;

        public int len;

        public int high;

        public int start_high;

        /// <summary>
        /// Copied into the created door or window rather than shared.
        /// </summary>
        public ComponentModel coms;

        /// <summary>
        /// The Vector3.zero initializer is overwritten by the constructor, so an omitted argument
        /// leaves null and the opening keeps the default leftup orientation. Only x and z are read.
        /// </summary>
        public Vector3? dir_menban = Vector3.zero;

        public Vector3? dir_menban_nei_noamal = Vector3.zero;

        public MDW(DWGJType type, Vector2 pos, int len, int high, int start_high, ComponentModel coms, Vector3? dir_menban = null, Vector3? dir_menban_nei_noamal = null)
        {
            this.type = type;
            this.pos = pos;
            this.len = len;
            this.high = high;
            this.start_high = start_high;
            this.coms = coms;
            this.dir_menban = dir_menban;
            this.dir_menban_nei_noamal = dir_menban_nei_noamal;
        }
    }

    public class MStraightPrism
    {
        /// <summary>
        /// Chooses which list of the house the prism joins; types without a matching case are
        /// ignored.
        /// </summary>
        public DWGJType type;

        public int start_high;

        public int high;

        public Vector2 center;

        /// <summary>
        /// Full extents along x and y before rotation. They are halved around center to form the
        /// outline.
        /// </summary>
        public Vector2 size;

        /// <summary>
        /// Passed to SetRotateData together with the center rounded to integers.
        /// </summary>
        public float angle;

        public DProduct p;

        public MStraightPrism(DWGJType type, int start_high, int high, Vector2 center, Vector2 size, float angle, DProduct p)
        {
            this.type = type;
            this.start_high = start_high;
            this.high = high;
            this.center = center;
            this.size = size;
            this.angle = angle;
            this.p = p;
        }
    }
}
