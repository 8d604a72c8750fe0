/*
 * Catalogue of Tiled map tile kinds. Each kind pairs a numeric id and a name with the game's
 * TileType. Static instances cover the known kinds, and lookup by id or name searches the list
 * built by GetList. TiledMapDataLayer uses lookup by id to decode stored layers.
 */
using System.Collections.Generic;

namespace Game
{
    public class TiledTileType
    {
        /// <summary>
        /// Several kinds map to the same TileType. For example, black, debris, crystal, stone, egg,
        /// door and unconstructable all become TileType.empty, while light and beacon become
        /// TileType.cave. No kind uses id 2.
        /// </summary>
        public static TiledTileType nothing = new TiledTileType(0, "nothing", TileType.nil);
        public static TiledTileType black = new TiledTileType(1, "black", TileType.empty);
        public static TiledTileType empty = new TiledTileType(3, "empty", TileType.empty);
        public static TiledTileType cave = new TiledTileType(4, "cave", TileType.cave);
        public static TiledTileType light = new TiledTileType(5, "light", TileType.cave);
        public static TiledTileType beacon = new TiledTileType(6, "beacon", TileType.cave);
        public static TiledTileType wall = new TiledTileType(7, "wall", TileType.wall);
        public static TiledTileType debris = new TiledTileType(8, "debris", TileType.empty);
        public static TiledTileType crystal = new TiledTileType(9, "crystal", TileType.empty);
        public static TiledTileType stone = new TiledTileType(10, "stone", TileType.empty);
        public static TiledTileType egg = new TiledTileType(11, "egg", TileType.empty);
        public static TiledTileType door = new TiledTileType(12, "door", TileType.empty);
        public static TiledTileType unconstructable = new TiledTileType(13, "unconstructable", TileType.empty);
        
        public readonly int id;
        public readonly string name = "";
        public readonly TileType tileType;

        public TiledTileType(int id, string name, TileType tileType)
        {
            this.id = id;
            this.name = name;
            this.tileType = tileType;
        }

        /// <summary>
        /// Linear search that returns the first kind with this id, or null for an unknown id. For
        /// example, Get(2) returns null.
        /// </summary>
        public static TiledTileType Get(int id)
        {
            foreach (var data in GetList())
            {
                if (data.id == id)
                {
                    return data;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Uses string.Equals, so matching is exact and case-sensitive. A null or unknown name
        /// returns null.
        /// </summary>
        public static TiledTileType Get(string name)
        {
            foreach (var data in GetList())
            {
                if (data.name.Equals(name))
                {
                    return data;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a new list on every call. Changing the returned list does not affect later
        /// lookups, and each lookup allocates.
        /// </summary>
        public static List<TiledTileType> GetList()
        {
            return new List<TiledTileType>()
            {
                nothing,
                black,
                empty,
                cave,
                light,
                beacon,
                wall,
                debris,
                crystal,
                stone,
                egg,
                door,
                unconstructable,
            };
        }
    }
}
