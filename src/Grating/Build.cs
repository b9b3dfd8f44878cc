/*
 * Builds fixed grating profiles in integer coordinates: three grating types and two test shapes.
 * Each method numbers its points with one running counter through the start, ps and end lists, so
 * each id is unique within a profile. Grating.Helper needs this because it gathers all three lists
 * into one id-keyed dictionary with Add. Parameter items then refer to those ids in two ways: to
 * measure a default length, and to name which points move when that length is changed.
 */
using System.Collections.Generic;

namespace Grating
{
    public static class Build
    {
        /// <summary>
        /// Wraps the point constructor. t defaults to 0, a plain corner, while Grating.Helper
        /// expands a point whose t is 1 into an arc.
        /// </summary>
        private static GratingProfileDataPoint CreatePathProfilePoint(int id, int x, int y, byte t = 0)
        {
            return new GratingProfileDataPoint(id, x, y, t);
        }

        private static void Save(string folder, GratingProfileData data)
        {
        }



        /// <summary>
        /// Builds the Test1 profile and discards the result.
        /// </summary>
        public static void TestBuildPathProfileData()
        {
            Test1();
        }
        // 类型1
        public static GratingProfileData Grating1()
        {
            // Ids are handed out in the order the list initialisers run: 0 for the start point, 1
            // to 4 for the ps points and 5 for the end point. The item ids below depend on this
            // order, so inserting a point shifts every later id.
            int global_path_id = 0;
            // Default lengths as Helper.GetDefaultPar measures them: the first item runs from
            // (0,0) to the x and y of point 3, (30,10), giving round(31.62) = 32. The second spans
            // points 1 and 2, (0,30) to (30,30), giving 30, and changing it moves points 2, 3 and
            // 4 along x. The third gives 20 and the fourth 30.
            GratingProfileData mData = new GratingProfileData(
                new List<GratingProfileDataPoint>() { CreatePathProfilePoint(global_path_id++, 0, 0) },
                new List<GratingProfileDataPoint>()
                {
                    CreatePathProfilePoint(global_path_id++, 0, 30),
                    CreatePathProfilePoint(global_path_id++, 30, 30),
                    CreatePathProfilePoint(global_path_id++, 30, 10),
                    CreatePathProfilePoint(global_path_id++, 60, 10),
                },
                new List<GratingProfileDataPoint>() { CreatePathProfilePoint(global_path_id++, 0, 0) },
                new List<GratingProfileDataItem>()
                {
                    new GratingProfileDataItem("格栅底厚", 0, 0, 0, 3, new List<int>(), new List<int>(){1,2,3,4 }),
                    new GratingProfileDataItem("格栅宽度", 1, 1, 2, 2, new List<int>() { 2 ,3, 4} , new List<int>() ),
                    new GratingProfileDataItem("格栅厚度", 3, 3, 2, 2, new List<int>(), new List<int>(){1, 2} ),
                    new GratingProfileDataItem("格栅间隙", 3, 3, 4, 4, new List<int>() { 4 }, new List<int>() )
                }
                );
            Save("格栅/类型1/", mData);
            return mData;
        }

        // 类型2
        public static GratingProfileData Grating2()
        {
            // Point 2 has t of 1, so Helper turns it into an arc between the positions of points 1
            // and 3 in the ps polygon.
            int global_path_id = 0;
            // The second item measures from (0,10) to (x of point 2, y of point 1) = (15,10), a
            // length of 15. Its ids_x lists 3 and 4 twice, so setting it to 20 shifts point 2 by 5
            // but points 3 and 4 by 10, to x 40 and 45. Point 2 therefore stays midway between
            // points 1 and 3.
            GratingProfileData mData = new GratingProfileData(
                new List<GratingProfileDataPoint>() { CreatePathProfilePoint(global_path_id++, 0, 0) },
                new List<GratingProfileDataPoint>()
                {
                    CreatePathProfilePoint(global_path_id++, 0, 10),
                    CreatePathProfilePoint(global_path_id++, 15, 25, 1),
                    CreatePathProfilePoint(global_path_id++, 30, 10),
                    CreatePathProfilePoint(global_path_id++, 35, 10),
                },
                new List<GratingProfileDataPoint>() { CreatePathProfilePoint(global_path_id++, 0, 0) },
                new List<GratingProfileDataItem>()
                {
                    new GratingProfileDataItem("格栅底厚", 0, 0, 1, 1, new List<int>(), new List<int>(){1,2,3,4 }),
                    new GratingProfileDataItem("格栅1/2宽度", 1, 1, 2, 1, new List<int>() { 2 ,3, 4, 3, 4 } , new List<int>()),
                    new GratingProfileDataItem("格栅厚度", 2, 3, 2, 2, new List<int>(), new List<int>(){2} ),
                    new GratingProfileDataItem("格栅间隙", 3, 3, 4, 4, new List<int>() { 4 }, new List<int>() )
                }
                );
            Save("格栅/类型2/", mData);
            return mData;
        }


        // 类型3
        public static GratingProfileData Grating3()
        {
            // Same points and items as Grating2, except that point 2 keeps t of 0, so it stays a
            // sharp corner instead of an arc.
            int global_path_id = 0;
            GratingProfileData mData = new GratingProfileData(
                new List<GratingProfileDataPoint>() { CreatePathProfilePoint(global_path_id++, 0, 0) },
                new List<GratingProfileDataPoint>()
                {
                    CreatePathProfilePoint(global_path_id++, 0, 10),
                    CreatePathProfilePoint(global_path_id++, 15, 25, 0),
                    CreatePathProfilePoint(global_path_id++, 30, 10),
                    CreatePathProfilePoint(global_path_id++, 35, 10),
                },
                new List<GratingProfileDataPoint>() { CreatePathProfilePoint(global_path_id++, 0, 0) },
                new List<GratingProfileDataItem>()
                {
                    new GratingProfileDataItem("格栅底厚", 0, 0, 1, 1, new List<int>(), new List<int>(){1,2,3,4 }),
                    new GratingProfileDataItem("格栅1/2宽度", 1, 1, 2, 1, new List<int>() { 2 ,3, 4, 3, 4 } , new List<int>()),
                    new GratingProfileDataItem("格栅厚度", 2, 3, 2, 2, new List<int>(), new List<int>(){2} ),
                    new GratingProfileDataItem("格栅间隙", 3, 3, 4, 4, new List<int>() { 4 }, new List<int>() )
                }
                );
            Save("格栅/类型3/", mData);
            return mData;
        }

        // 构造一个头顶是口子的多边形
        public static GratingProfileData Test1()
        {
            // Ids 0 to 2 are start, 3 to 6 are ps and 7 to 11 are end. End repeats the four ps
            // coordinates under new ids, so an item must list both copies to keep them together,
            // as item a does with 5, 6, 9 and 10.
            int global_path_id = 0;
            // Item c measures from (30,30) to (0,15), about 33.54, which rounds to 34. Asking for
            // 44 scales the normalised direction (-0.894,-0.447) by 10; since the item has only
            // ids_y, points 3, 4, 7 and 8 move by round(-4.47) = -4, from y 15 to 11.
            GratingProfileData mData = new GratingProfileData(
                new List<GratingProfileDataPoint>()
                {

                    CreatePathProfilePoint(global_path_id++, 0, 0),
                    CreatePathProfilePoint(global_path_id++, 0, 30),
                    CreatePathProfilePoint(global_path_id++, 30, 30)
                },
                new List<GratingProfileDataPoint>()
                {
                    CreatePathProfilePoint(global_path_id++, 0, 15),
                    CreatePathProfilePoint(global_path_id++, 20, 15),
                    CreatePathProfilePoint(global_path_id++, 20, 30),
                    CreatePathProfilePoint(global_path_id++, 50, 30),
                },
                new List<GratingProfileDataPoint>()
                {
                    CreatePathProfilePoint(global_path_id++, 0, 15),
                    CreatePathProfilePoint(global_path_id++, 20, 15),
                    CreatePathProfilePoint(global_path_id++, 20, 30),
                    CreatePathProfilePoint(global_path_id++, 50, 30),
                    CreatePathProfilePoint(global_path_id++, 50, 0)
                },
                new List<GratingProfileDataItem>()
                {
                    new GratingProfileDataItem("a", 0, 0, 1, 1, new List<int>(), new List<int>(){1, 2, 5, 6, 9, 10 }),
                    new GratingProfileDataItem("b", 1, 1, 2, 2, new List<int>() { 2 ,10, 11} , new List<int>()),
                    new GratingProfileDataItem("c", 2, 2, 3, 3, new List<int>(), new List<int>(){3, 4, 7, 8} ),
                    new GratingProfileDataItem("d", 3, 3, 4, 4, new List<int>() { 4, 5, 6 }, new List<int>() ),
                    new GratingProfileDataItem("e", 5, 5, 6, 6, new List<int>() { 6 }, new List<int>() )

                });

            return mData;
        }

        // 构造一个头顶是口子的多边形
        public static GratingProfileData Test2()
        {
            // Uses the same id layout as Test1 with other coordinates, but the item list is empty.
            // GetDefaultPar therefore returns an empty dictionary, and ToPolygon keeps every point
            // at its listed position.
            int global_path_id = 0;
            GratingProfileData mData = new GratingProfileData(
                new List<GratingProfileDataPoint>()
                {
                    CreatePathProfilePoint(global_path_id++, 0, 0),
                    CreatePathProfilePoint(global_path_id++, 20, 30),
                    CreatePathProfilePoint(global_path_id++, 50, 30)
                },
                new List<GratingProfileDataPoint>()
                {
                    CreatePathProfilePoint(global_path_id++, 0, 10),
                    CreatePathProfilePoint(global_path_id++, 20, 10),
                    CreatePathProfilePoint(global_path_id++, 20, 30),
                    CreatePathProfilePoint(global_path_id++, 30, 30),
                },
                new List<GratingProfileDataPoint>()
                {
                    CreatePathProfilePoint(global_path_id++, 0, 10),
                    CreatePathProfilePoint(global_path_id++, 20, 10),
                    CreatePathProfilePoint(global_path_id++, 20, 30),
                    CreatePathProfilePoint(global_path_id++, 50, 30),
                    CreatePathProfilePoint(global_path_id++, 80, 0)
                },
                new List<GratingProfileDataItem>()
                );

            return mData;
        }
    }
}
