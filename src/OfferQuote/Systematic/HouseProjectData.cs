/*
 * Describes a whole-house project as plain data: project information, decoration surfaces and a
 * product-count map. Decoration groups rooms with lists of beam, column and pipeline items, and
 * each room has walls, a ceiling and a floor, all of them Items. An Item keeps two maps from a
 * long key to a float area, one for surface and one for modelling area, and exposes the sum of
 * each map.
 */
using System.Collections.Generic;
using System.Linq;

namespace OfferQuote.Systematic
{
    public class HouseProjectData
    {
        public ProjectInformation ProjectInfo { get; set; }

        public Decoration Decoration { get; set; }

        /// <summary>
        /// Keys are Product objects; Product shows no equality override, so two Products with the
        /// same Id count as different keys.
        /// </summary>
        public Dictionary<Product, long> Product { get; set; }
    }

    public class Decoration
    {
        public List<Room> Rooms { get; set; }
        public List<Item> Beam { get; set; }
        public List<Item> Column { get; set; }
        public List<Item> Pipeline { get; set; }
    }

    public class Room
    {
        public string RoomName { get; set; }
        public List<Item> walls { get; set; }
        public Item ceiling { get; set; }
        public Item floor { get; set; }

        public Room() { }
        public Room(string name, List<Item> walls, Item ceiling, Item floor)
        {
            this.RoomName = name;
            this.walls = walls;
            this.ceiling = ceiling;
            this.floor = floor;
        }
    }

    public class Item
    {
        /// <summary>
        /// Recomputed on each read by summing the map; an empty map gives 0, and {7: 1.5, 9: 2.0}
        /// gives 3.5.
        /// </summary>
        public float All_SurfaceArea => GetAllSurfaceArea();
        public float All_ModellingArea => GetAllModellingArea();

        /// <summary>
        /// Starts empty so the sums work on a parameterless Item; the two-map constructor replaces
        /// both maps, and a null passed there makes the sums throw.
        /// </summary>
        public Dictionary<long, float> All_SurfaceAreaDic { get; set; } = new Dictionary<long, float>();
        public Dictionary<long, float> All_ModellingAreaDic { get; set; } = new Dictionary<long, float>();

        public Item() { }

        public Item(Dictionary<long, float> all_SurfaceAreaDic, Dictionary<long, float> all_ModellingAreaDic)
        {
            this.All_SurfaceAreaDic = all_SurfaceAreaDic;
            this.All_ModellingAreaDic = all_ModellingAreaDic;
        }

        private float GetAllSurfaceArea()
        {
            float area = 0;
            All_SurfaceAreaDic.Values.ToList().ForEach(f => { area += f; });
            return area;
        }

        private float GetAllModellingArea()
        {
            float area = 0;
            All_ModellingAreaDic.Values.ToList().ForEach(f => { area += f; });
            return area;
        }
    }

    public class Product
    {
        public long Id { get; set; }
        public string Name { get; set; }

        public Product() { }

        /// <summary>
        /// new Product() binds to the parameterless constructor, which leaves the same Id 0 and
        /// null Name as these defaults.
        /// </summary>
        public Product(long id = 0, string name = null)
        {
            this.Id = id;
            this.Name = name;
        }
    }
}
