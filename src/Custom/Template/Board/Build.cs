/*
 * Builds a set of parametric board templates in code and saves each one as a JSON file. Sizes are
 * not fixed numbers but expression objects that refer to named board parameters such as "L" and
 * "W", with optional constant offsets. The small static helpers wrap the Data.Board constructors
 * so each template reads as a short recipe. TestBuildDataBoard runs the generators one after
 * another. Each generator creates a DataBoard, sets its thickness, registers its parameters, adds
 * either an outline of nodes joined by lines or one closed shape around a centre node, and then
 * calls Save.
 */
using CommFun;

using Data.Common;
using DG.Tweening;

using System.Collections.Generic;
using Tool;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Custom.Template.Board
{
    public static partial class Build
    {
        /// <summary>
        /// Parameter names for length and width. Node expressions refer to parameters by these
        /// strings, so they must match the names registered through AddPars on the same board.
        /// </summary>
        private const string KEY_L = "L";
        private const string KEY_W = "W";
        /// <summary>
        /// Default parameter values and board thickness, all in millimetres.
        /// </summary>
        private const float DEFAULT_L_MM = 1000;
        private const float DEFAULT_W_MM = 1000;
        private const float DEFAULT_THICKNESS_MM = 18;

        private const float DEFAULT_OFFSET_CUT_MM = 5;

        private const float DEFAULT_CLOSE_RECT = 4;//矩形
        /// <summary>
        /// Subdivision count written as the "n" parameter of the closed ellipse shapes in templates
        /// 2 and 3.
        /// </summary>
        private const float DEFAULT_CLOSE_ELLIPSE = 60;//椭圆
        private const float DEFAULT_CLOSE_WJX = 5;//五角星

        /// <summary>
        /// Subdivision count written as the "n" parameter of arc chamfers in template 4.
        /// </summary>
        private const int DEFAULT_CHAMFER_ARC_NUM = 30;//圆角细分
        private const float DEFAULT_CHAMFER_ARC_BIG_R_MM = 100;//圆角默认大半径比例mm
        private const float DEFAULT_CHAMFER_ARC_SMALL_R_MM = 20;//圆角默认小半径比例mm
        /// <summary>
        /// Default value for every PLk parameter in template 5, and the next constant for every NLk
        /// parameter.
        /// </summary>
        private const float DEFAULT_CHAMFER_PL_MM = 100;//倒角默认正偏移
        private const float DEFAULT_CHAMFER_NL_MM = 100;//倒角默认负偏移

        /// <summary>
        /// 拷贝
        /// </summary>
        static T Copy<T>(T t) where T : new()
        {
            // Called wherever one chamfer or expression group would otherwise be handed to several
            // nodes, so each node gets the result of its own CopyData call.
            return Tool.Copy.CopyData(t);
        }

        /// <summary>
        /// 保存文件
        /// </summary>
        static void Save(string folder, string name, Data.Board.DataBoard data)
        {
            // The board is serialised first. The path is then built by plain string concatenation,
            // so the folder must end with a separator: folder "A/" and name "B" give "A/B.json"
            // before GetFileLoadOutPath resolves it.
            string json = ZalreRen.JsonHelper.ConvertJson(data);
            string path = CommFun.CommFuns.GetFileLoadOutPath(folder + name + ".json");
            CommFun.CommFuns.SaveFile(path, json);
        }

        /// <summary>
        /// 字符串转换
        /// </summary>
        static List<string> ToSS(params string[] pars)
        {
            // With no arguments this returns null rather than an empty list. ToIntGroup treats a
            // null list as having no terms, so passing null and passing no names give the same
            // node.
            if (pars == null || pars.Length == 0) return null;

            List<string> ss = new List<string>();

            ss.AddRange(pars);

            return ss;
        }

        /// <summary>
        /// 单个参数
        /// </summary>
        static Data.Board.DataBoardSinglePar ToPar(string k, float v)
        {
            // Parameter with a fixed numeric value, used for board-level values such as L, W and
            // the chamfer offsets.
            return new Data.Board.DataBoardSinglePar(k, v);
        }

        /// <summary>
        /// 单个参数
        /// </summary>
        static Data.Board.DataBoardSingleParDescribe ToPar(string k, Data.Board.DataBoardValueFloatDescribeGroup v)
        {
            // Parameter whose value is an expression group rather than a number, used for
            // per-shape and per-chamfer settings such as "r", "n", "pl" and "nl".
            return new Data.Board.DataBoardSingleParDescribe(k, v);
        }

        /// <summary>
        /// 转换
        /// </summary>
        static Data.Board.DataBoardValueFloatDescribe ToInt(Data.Board.EnumDescribe type, params object[] pars)
        {            
            // Every describe helper below funnels into this one. The enum picks the operation, and
            // each operand may be a parameter name string, a number, or another describe object,
            // which is how ToIntMinChu nests a min inside a zoom.
            return new Data.Board.DataBoardValueFloatDescribe(type, pars);
        }

        /// <summary>
        /// 转换
        /// </summary>
        static Data.Board.DataBoardValueFloatDescribe ToIntSame(object obj1)
        {
            // Single-operand term that takes the named value as it is.
            return ToInt(Data.Board.EnumDescribe.e_same, obj1);
        }

        /// <summary>
        /// 转换
        /// </summary>
        static Data.Board.DataBoardValueFloatDescribe ToIntAdd(params object[] pars)
        {
            // The params array is passed straight through as the operand list of an e_add
            // describe.
            return ToInt(Data.Board.EnumDescribe.e_add, pars);
        }

        /// <summary>
        /// 转换
        /// </summary>
        static Data.Board.DataBoardValueFloatDescribe ToIntSub(params object[] pars)
        {
            // Same as ToIntAdd, but the operand list is tagged e_sub.
            return ToInt(Data.Board.EnumDescribe.e_sub, pars);
        }

        /// <summary>
        /// 转换
        /// </summary>
        static Data.Board.DataBoardValueFloatDescribe ToIntMin(object obj1, object obj2)
        {
            // Two-operand term tagged e_min. Templates 2 and 4 use it to tie a radius to the
            // smaller of L and W.
            return ToInt(Data.Board.EnumDescribe.e_min, obj1, obj2);
        }

        /// <summary>
        /// 转换
        /// </summary>
        static Data.Board.DataBoardValueFloatDescribe ToIntMax(object obj1, object obj2)
        {
            // Two-operand term tagged e_max, built the same way as ToIntMin.
            return ToInt(Data.Board.EnumDescribe.e_max, obj1, obj2);
        }

        /// <summary>
        /// 转换
        /// </summary>
        static Data.Board.DataBoardValueFloatDescribe ToIntZoom(object obj1, float bl)
        {
            // Stores the operand and a single scale factor. ToIntZoom(cheng, chu), ToIntCheng and
            // ToIntChu all reduce to this overload.
            return ToInt(Data.Board.EnumDescribe.e_zoom, obj1, bl);
        }

        /// <summary>
        /// 转换
        /// </summary>
        static Data.Board.DataBoardValueFloatDescribe ToIntZoom(object obj1, float cheng, float chu)
        {
            // The factor is cheng/chu. For example, cheng 3 and chu 4 give 0.75. A zero divisor
            // leaves the factor at 1, so the operand is kept unscaled instead of producing an
            // infinity.
            float bl = 1;
            if (chu != 0)
            {
                bl = cheng / chu;
            }

            return ToIntZoom(obj1, bl);
        }

        /// <summary>
        /// 转换
        /// </summary>
        static Data.Board.DataBoardValueFloatDescribe ToIntCheng(object obj1, float cheng)
        {
            // A plain multiplier. ToIntGroup passes -1 here to turn a name from the subtract list
            // into a negated term.
            float bl = cheng;

            return ToIntZoom(obj1, bl);
        }

        /// <summary>
        /// 转换
        /// </summary>
        static Data.Board.DataBoardValueFloatDescribe ToIntChu(object obj1, float chu)
        {
            // Division is stored as a scale factor: chu 2 gives 0.5, which is how L/2 and W/2 are
            // written. A zero divisor again falls back to a factor of 1.
            float bl = 1;
            if (chu !=0) 
            {
                bl = 1 / chu;
            }

            return ToIntZoom(obj1, bl);
        }

        /// <summary>
        /// 转换
        /// </summary>
        static Data.Board.DataBoardValueFloatDescribe ToIntMinChu(object obj1, object obj2, float chu)
        {
            // A zoom describe wrapping a min describe. With chu 2 this reads as min(obj1, obj2)
            // scaled by 0.5. Template 4 uses it as the corner radius.
            return ToIntChu(ToIntMin(obj1, obj2), chu);
        }

        /// <summary>
        /// 参数组 num
        /// </summary>
        static Data.Board.DataBoardValueFloatDescribeGroup ToIntGroup(float d, params Data.Board.DataBoardValueFloatDescribe[] pars)
        {
            // A group holds the constant d followed by the given terms, in the given order.
            return new Data.Board.DataBoardValueFloatDescribeGroup(d, pars);
        }

        /// <summary>
        /// 参数组
        /// </summary>
        static Data.Board.DataBoardValueFloatDescribeGroup ToIntGroup(params Data.Board.DataBoardValueFloatDescribe[] pars)
        {
            // Group with no constant part, so only the terms contribute.
            return ToIntGroup(0, pars);
        }

        /// <summary>
        /// 参数组
        /// </summary>
        static Data.Board.DataBoardValueFloatDescribeGroup ToIntGroup(float d, List<string> add, List<string> sub)
        {
            // The array is sized from both lists, and null lists count as zero. When both lists
            // are null the group has no terms and only d remains.
            int count = 0;
            if (add != null)
            {
                count = count + add.Count;
            }
            if (sub != null)
            {
                count = count + sub.Count;
            }

            Data.Board.DataBoardValueFloatDescribe[] pars = new Data.Board.DataBoardValueFloatDescribe[count];
            int num = 0;

            if (add != null)
            {
                for (int i = 0; i < add.Count; i++)
                {
                    // Names to add become e_same terms. num keeps running across both loops, so
                    // the added terms come first and the subtracted terms follow them in the same
                    // array.
                    Data.Board.DataBoardValueFloatDescribe f = ToIntSame(add[i]);
                    pars[num] = f;
                    num++;
                }
            }

            if (sub != null)
            {
                for (int i = 0; i < sub.Count; i++)
                {
                    // Names to subtract are wrapped as a zoom by -1, so each one enters the group
                    // negated.
                    Data.Board.DataBoardValueFloatDescribe f = ToIntCheng(sub[i], -1);
                    pars[num] = f;
                    num++;
                }
            }

            return ToIntGroup(d, pars);
        }

        /// <summary>
        /// 添加节点
        /// </summary>
        static Data.Board.DataBoardNode ToNode(int id, List<string> x_add = null, List<string> x_sub = null, List<string> y_add = null, List<string> y_sub = null, float dx = 0, float dy = 0, Data.Board.DataBoardChamfer ch = null)
        {
            // Builds the x group from dx, x_add and x_sub, and the y group from dy, y_add and
            // y_sub. Example: node 3 of template 1 has x_add [L] and y_add [W] with zero offsets,
            // so x holds one term same(L), y holds one term same(W), and both constants are 0.
            return ToNode(id, ToIntGroup(dx, x_add, x_sub), ToIntGroup(dy, y_add, y_sub), ch);
        }

        /// <summary>
        /// 添加节点
        /// </summary>
        static Data.Board.DataBoardNode ToNode(int id, Data.Board.DataBoardValueFloatDescribeGroup x, Data.Board.DataBoardValueFloatDescribeGroup y, Data.Board.DataBoardChamfer ch = null)
        {            
            // A null ch is passed straight to the constructor. Templates 1 to 3 leave it null, and
            // templates 4 and 5 pass a chamfer.
            return new Data.Board.DataBoardNode(id, x, y, ch);
        }

        /// <summary>
        /// 添加节点
        /// </summary>
        static Data.Board.DataBoardNodeNoChamfer ToNodeNoChamfer(Data.Board.DataBoardValueFloatDescribeGroup x, Data.Board.DataBoardValueFloatDescribeGroup y)
        {          
            // Node with coordinates only. It is used as the centre of closed shapes, where no id
            // or corner treatment is given.
            return new Data.Board.DataBoardNodeNoChamfer(x, y);
        }

        /// <summary>
        /// 打开的线
        /// </summary>
        static Data.Board.DataBoardLineOpen ToOpenLine(EnumLineType t, int s, int e)
        {
            // The line refers to its start and end nodes by id, not by object. The ids must
            // therefore match nodes added to the same root.
            return new Data.Board.DataBoardLineOpen(t, s, e);
        }

        /// <summary>
        /// 多边形
        /// </summary>
        static Data.Board.DataBoardPolOffsetCut ToFill(Data.Board.CustomBoradAreaFillType t, float o_f = 0, float o_b = 0)
        {
            // Fill mode plus two offsets, both 0 unless given. Every template shown passes only
            // e_fill.
            return new Data.Board.DataBoardPolOffsetCut(t, o_f, o_b);
        }
       

        /// <summary>
        /// 生成数据--板子数据
        /// </summary>
        public static void TestBuildDataBoard()
        {           
            // Each generator builds and saves its own file, and the boards they return are
            // discarded here. The numbering has gaps, and the _1 variants run after template 81.
            TestBuildDataBoard1();
            TestBuildDataBoard2();
            TestBuildDataBoard3();
            TestBuildDataBoard4();
            TestBuildDataBoard5();
            TestBuildDataBoard6();
            TestBuildDataBoard7();
            TestBuildDataBoard8();
            TestBuildDataBoard9();
            TestBuildDataBoard10();
            TestBuildDataBoard11();
            TestBuildDataBoard12();
            TestBuildDataBoard13();
            TestBuildDataBoard14();
            TestBuildDataBoard15();
            TestBuildDataBoard16();
            TestBuildDataBoard17();
            TestBuildDataBoard18();
            TestBuildDataBoard19();
            TestBuildDataBoard20();
            TestBuildDataBoard21();
            TestBuildDataBoard22();
            TestBuildDataBoard23();
            TestBuildDataBoard24();
            TestBuildDataBoard25();
            TestBuildDataBoard26();
            TestBuildDataBoard27();
            TestBuildDataBoard28();
            TestBuildDataBoard29();
            TestBuildDataBoard30();
            TestBuildDataBoard31();
            TestBuildDataBoard32();            
            TestBuildDataBoard40();
            TestBuildDataBoard41();
            TestBuildDataBoard42();
            TestBuildDataBoard43();
            TestBuildDataBoard44();
            TestBuildDataBoard45();
            TestBuildDataBoard46();
            TestBuildDataBoard47();
            TestBuildDataBoard48();
            TestBuildDataBoard49();
            TestBuildDataBoard50();
            TestBuildDataBoard51();            
            TestBuildDataBoard55();            
            TestBuildDataBoard57();
            TestBuildDataBoard58();            
            TestBuildDataBoard60();
            TestBuildDataBoard61();
            TestBuildDataBoard62();
            TestBuildDataBoard63();            
            TestBuildDataBoard67();
            TestBuildDataBoard68();            
            TestBuildDataBoard70();
            TestBuildDataBoard71();
            TestBuildDataBoard72();
            TestBuildDataBoard73();
            TestBuildDataBoard74();
            TestBuildDataBoard75();
            TestBuildDataBoard76();
            TestBuildDataBoard77();
            TestBuildDataBoard78();
            TestBuildDataBoard79();
            TestBuildDataBoard80();
            TestBuildDataBoard81();
            TestBuildDataBoard76_1();
            TestBuildDataBoard77_1();
            TestBuildDataBoard78_1();
            TestBuildDataBoard79_1();
            TestBuildDataBoard80_1();
            TestBuildDataBoard81_1();
            TestBuildDataBoard82();
            TestBuildDataBoard83();
            TestBuildDataBoard84();            
            TestBuildDataBoard91();
        }

        /// <summary>
        /// 开口线
        /// </summary>
        static Data.Board.DataBoard TestBuildDataBoard1()
        {
            // Template 1 is the plain rectangle that the others build on: an L by W outline of
            // four sharp corners joined by straight lines.
            Data.Board.DataBoard d = new Data.Board.DataBoard();

            // Thickness, L and W are stored on the board itself, so the node expressions below can
            // refer to L and W by name.
            d.SetThicknessMM(DEFAULT_THICKNESS_MM);//厚度
            d.AddPars(ToPar(KEY_L, DEFAULT_L_MM));//L
            d.AddPars(ToPar(KEY_W, DEFAULT_W_MM));//W

            // Corners in order (0,0), (0,W), (L,W), (L,0). With the defaults, this is a 1000 by
            // 1000 square.
            Data.Board.DataBoardNode n1 = ToNode(1, null, null, null, null, 0, 0, null);
            Data.Board.DataBoardNode n2 = ToNode(2, null, null, ToSS(KEY_W), null, 0, 0, null);
            Data.Board.DataBoardNode n3 = ToNode(3, ToSS(KEY_L), null, ToSS(KEY_W), null, 0, 0, null);
            Data.Board.DataBoardNode n4 = ToNode(4, ToSS(KEY_L), null, null, null, 0, 0, null);

            // The four lines run 1→2→3→4→1. The last line returns to node 1, which closes the
            // outline.
            Data.Board.DataBoardLineOpen line1 = ToOpenLine(EnumLineType.straight, n1.id, n2.id);
            Data.Board.DataBoardLineOpen line2 = ToOpenLine(EnumLineType.straight, n2.id, n3.id);
            Data.Board.DataBoardLineOpen line3 = ToOpenLine(EnumLineType.straight, n3.id, n4.id);
            Data.Board.DataBoardLineOpen line4 = ToOpenLine(EnumLineType.straight, n4.id, n1.id);

            Data.Board.DataBoardAreaSingleRoot root = new Data.Board.DataBoardAreaSingleRoot(ToFill(Data.Board.CustomBoradAreaFillType.e_fill));

            // Nodes and lines go into the same root, so the line ids resolve against these four
            // nodes. The root is then attached to the board as an open-line polygon.
            root.AddNode(n1, n2, n3, n4);
            root.AddLineOpen(line1, line2, line3, line4);
            d.AddSingePolOpenRoot(root);

            // Saved before returning, so the file on disk matches the returned board.
            Save("功能模板/1_矩形/", "1_矩形", d);

            return d;
        }

        /// <summary>
        /// 圆
        /// </summary>
        static Data.Board.DataBoard TestBuildDataBoard2()
        {
            Data.Board.DataBoard d = new Data.Board.DataBoard();

            d.SetThicknessMM(DEFAULT_THICKNESS_MM);//厚度
            d.AddPars(ToPar(KEY_L, DEFAULT_L_MM));//L
            d.AddPars(ToPar(KEY_W, DEFAULT_W_MM));//W

            // Centre at (L/2, W/2): each coordinate is a group with constant 0 and one term scaled
            // by 1/2, giving (500, 500) with the defaults.
            Data.Board.DataBoardValueFloatDescribeGroup x = ToIntGroup(0, ToIntChu(KEY_L, 2));//以中心为原求到顶点坐标
            Data.Board.DataBoardValueFloatDescribeGroup y = ToIntGroup(0, ToIntChu(KEY_W, 2));//以中心为原求到顶点坐标
            // The node receives copies of x and y rather than the locals themselves.
            Data.Board.DataBoardNodeNoChamfer n1 = ToNodeNoChamfer(Copy(x), Copy(y));

            // One radius group, min(L, W), is passed as both radii. With the defaults this is
            // 1000, and the shape stays a circle even when L and W differ.
            Data.Board.DataBoardValueFloatDescribeGroup r = ToIntGroup(0, ToIntMin(KEY_L, KEY_W));//取最小值
            Data.Board.DataBoardAreaSingleClose root = new Data.Board.DataBoardAreaSingleClose(EnumLineType.lineclose_ellipse, n1, r, r, ToFill(Data.Board.CustomBoradAreaFillType.e_fill));

            // The subdivision count is a group with constant 60 and no terms.
            root.AddPars(ToPar("n", ToIntGroup(DEFAULT_CLOSE_ELLIPSE)));//圆角细分数               
            d.AddSinglePolClose(root);

            Save("功能模板/2_圆角/", "2_圆角", d);

            return d;
        }

        /// <summary>
        /// 椭圆
        /// </summary>
        static Data.Board.DataBoard TestBuildDataBoard3()
        {
            Data.Board.DataBoard d = new Data.Board.DataBoard();

            d.SetThicknessMM(DEFAULT_THICKNESS_MM);//厚度
            d.AddPars(ToPar(KEY_L, DEFAULT_L_MM));//L
            d.AddPars(ToPar(KEY_W, DEFAULT_W_MM));//W

            Data.Board.DataBoardValueFloatDescribeGroup x = ToIntGroup(0, ToIntChu(KEY_L, 2));//以中心为原求到顶点坐标
            Data.Board.DataBoardValueFloatDescribeGroup y = ToIntGroup(0, ToIntChu(KEY_W, 2));//以中心为原求到顶点坐标
            Data.Board.DataBoardNodeNoChamfer n1 = ToNodeNoChamfer(Copy(x), Copy(y));

            // Unlike the circle, the two radii follow L and W separately, so changing either
            // parameter stretches the shape along one axis.
            Data.Board.DataBoardValueFloatDescribeGroup rx = ToIntGroup(0, ToIntSame(KEY_L));
            Data.Board.DataBoardValueFloatDescribeGroup ry = ToIntGroup(0, ToIntSame(KEY_W));
            Data.Board.DataBoardAreaSingleClose root = new Data.Board.DataBoardAreaSingleClose(EnumLineType.lineclose_ellipse, n1, rx, ry, ToFill(Data.Board.CustomBoradAreaFillType.e_fill));

            root.AddPars(ToPar("n", ToIntGroup(DEFAULT_CLOSE_ELLIPSE)));//圆角细分数               
            d.AddSinglePolClose(root);

            Save("功能模板/3_椭圆/", "3_椭圆", d);

            return d;
        }

        /// <summary>
        /// 内圆角
        /// </summary>
        static Data.Board.DataBoard TestBuildDataBoard4()
        {
            Data.Board.DataBoard d = new Data.Board.DataBoard();

            d.SetThicknessMM(DEFAULT_THICKNESS_MM);//厚度
            d.AddPars(ToPar(KEY_L, DEFAULT_L_MM));//L
            d.AddPars(ToPar(KEY_W, DEFAULT_W_MM));//W

            // Template 4 is the rectangle again, with an arc chamfer on every corner. The radius
            // is min(L, W) scaled by 1/2, which is 500 with the defaults, and the subdivision
            // count is 30.
            Data.Board.DataBoardChamfer ch1 = new Data.Board.DataBoardChamfer(ChamferingType.arc);
            ch1.AddPars(ToPar("r", ToIntGroup(0, ToIntMinChu(KEY_L, KEY_W, 2))));//圆角默认半径比例mm
            ch1.AddPars(ToPar("n", ToIntGroup(DEFAULT_CHAMFER_ARC_NUM)));//圆角细分数

            // Each corner receives its own Copy of ch1, so the four nodes do not share one chamfer
            // object.
            Data.Board.DataBoardNode n1 = ToNode(1, null, null, null, null, 0, 0, Copy(ch1));
            Data.Board.DataBoardNode n2 = ToNode(2, null, null, ToSS(KEY_W), null, 0, 0, Copy(ch1));
            Data.Board.DataBoardNode n3 = ToNode(3, ToSS(KEY_L), null, ToSS(KEY_W), null, 0, 0, Copy(ch1));
            Data.Board.DataBoardNode n4 = ToNode(4, ToSS(KEY_L), null, null, null, 0, 0, Copy(ch1));

            Data.Board.DataBoardLineOpen line1 = ToOpenLine(EnumLineType.straight, n1.id, n2.id);
            Data.Board.DataBoardLineOpen line2 = ToOpenLine(EnumLineType.straight, n2.id, n3.id);
            Data.Board.DataBoardLineOpen line3 = ToOpenLine(EnumLineType.straight, n3.id, n4.id);
            Data.Board.DataBoardLineOpen line4 = ToOpenLine(EnumLineType.straight, n4.id, n1.id);

            Data.Board.DataBoardAreaSingleRoot root = new Data.Board.DataBoardAreaSingleRoot(ToFill(Data.Board.CustomBoradAreaFillType.e_fill));

            root.AddNode(n1, n2, n3, n4);
            root.AddLineOpen(line1, line2, line3, line4);
            d.AddSingePolOpenRoot(root);

            Save("功能模板/4_内圆角/", "4_内圆角", d);

            return d;
        }

        /// <summary>
        /// 内倒角
        /// </summary>
        static Data.Board.DataBoard TestBuildDataBoard5()
        {
            Data.Board.DataBoard d = new Data.Board.DataBoard();

            d.SetThicknessMM(DEFAULT_THICKNESS_MM);//厚度
            d.AddPars(ToPar(KEY_L, DEFAULT_L_MM));//L
            d.AddPars(ToPar(KEY_W, DEFAULT_W_MM));//W

            // Each corner has its own pair of cut offsets. Both PL1 and NL1 default to 100, and
            // the same holds for corners 2 to 4, so each corner can be edited on its own through
            // the board parameters.
            d.AddPars(ToPar("PL1", DEFAULT_CHAMFER_PL_MM));//倒角默认正偏移
            d.AddPars(ToPar("NL1", DEFAULT_CHAMFER_NL_MM));//倒角默认负偏移

            d.AddPars(ToPar("PL2", DEFAULT_CHAMFER_PL_MM));//倒角默认正偏移
            d.AddPars(ToPar("NL2", DEFAULT_CHAMFER_NL_MM));//倒角默认负偏移

            d.AddPars(ToPar("PL3", DEFAULT_CHAMFER_PL_MM));//倒角默认正偏移
            d.AddPars(ToPar("NL3", DEFAULT_CHAMFER_NL_MM));//倒角默认负偏移

            d.AddPars(ToPar("PL4", DEFAULT_CHAMFER_PL_MM));//倒角默认正偏移
            d.AddPars(ToPar("NL4", DEFAULT_CHAMFER_NL_MM));//倒角默认负偏移

            // Chamfer k is a cut whose "pl" and "nl" terms refer by name to PLk and NLk, and node
            // k receives a copy of chamfer k.
            Data.Board.DataBoardChamfer ch1 = new Data.Board.DataBoardChamfer(ChamferingType.cut);
            ch1.AddPars(ToPar("pl", ToIntGroup(0, ToIntSame("PL1"))));//倒角正偏移
            ch1.AddPars(ToPar("nl", ToIntGroup(0, ToIntSame("NL1"))));//倒角负偏移

            Data.Board.DataBoardChamfer ch2 = new Data.Board.DataBoardChamfer(ChamferingType.cut);
            ch2.AddPars(ToPar("pl", ToIntGroup(0, ToIntSame("PL2"))));//倒角正偏移
            ch2.AddPars(ToPar("nl", ToIntGroup(0, ToIntSame("NL2"))));//倒角负偏移

            Data.Board.DataBoardChamfer ch3 = new Data.Board.DataBoardChamfer(ChamferingType.cut);
            ch3.AddPars(ToPar("pl", ToIntGroup(0, ToIntSame("PL3"))));//倒角正偏移
            ch3.AddPars(ToPar("nl", ToIntGroup(0, ToIntSame("NL3"))));//倒角负偏移

            Data.Board.DataBoardChamfer ch4 = new Data.Board.DataBoardChamfer(ChamferingType.cut);
            ch4.AddPars(ToPar("pl", ToIntGroup(0, ToIntSame("PL4"))));//倒角正偏移
            ch4.AddPars(ToPar("nl", ToIntGroup(0, ToIntSame("NL4"))));//倒角负偏移

            // Same four corner positions as template 1. Only the chamfer attached to each node
            // differs.
            Data.Board.DataBoardNode n1 = ToNode(1, null, null, null, null, 0, 0, Copy(ch1));
            Data.Board.DataBoardNode n2 = ToNode(2, null, null, ToSS(KEY_W), null, 0, 0, Copy(ch2));
            Data.Board.DataBoardNode n3 = ToNode(3, ToSS(KEY_L), null, ToSS(KEY_W), null, 0, 0, Copy(ch3));
            Data.Board.DataBoardNode n4 = ToNode(4, ToSS(KEY_L), null, null, null, 0, 0, Copy(ch4));

            Data.Board.DataBoardLineOpen line1 = ToOpenLine(EnumLineType.straight, n1.id, n2.id);
            Data.Board.DataBoardLineOpen line2 = ToOpenLine(EnumLineType.straight, n2.id, n3.id);
            Data.Board.DataBoardLineOpen line3 = ToOpenLine(EnumLineType.straight, n3.id, n4.id);
            Data.Board.DataBoardLineOpen line4 = ToOpenLine(EnumLineType.straight, n4.id, n1.id);

            Data.Board.DataBoardAreaSingleRoot root = new Data.Board.DataBoardAreaSingleRoot(ToFill(Data.Board.CustomBoradAreaFillType.e_fill));

            root.AddNode(n1, n2, n3, n4);
            root.AddLineOpen(line1, line2, line3, line4);
            d.AddSingePolOpenRoot(root);

            Save("功能模板/5_倒角矩形/", "5_倒角矩形", d);

            return d;
        }        
    }
}
