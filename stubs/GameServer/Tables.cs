// Stand-in for the game server's copy of the config tables: the same gxs_*.xml rows the client's config bundle
// holds, copied beside the server (GameServer.csproj), read as attribute rows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace GameServer
{
    public static class Tables
    {
        static readonly Dictionary<string, List<XElement>> tables = new Dictionary<string, List<XElement>>();

        /// <summary>Every RECORD of a table.</summary>
        public static List<XElement> Rows(string table)
        {
            List<XElement> rows;
            lock (tables)
                if (!tables.TryGetValue(table, out rows))
                    tables[table] = rows = new List<XElement>(XDocument.Load(Path.Combine(AppContext.BaseDirectory, "config", table + ".xml")).Root.Elements("RECORD"));
            return rows;
        }

        /// <summary>The row whose attribute has the value.</summary>
        public static XElement Row(string table, string attribute, int value)
        {
            foreach (XElement row in Rows(table))
                if ((int)row.Attribute(attribute) == value) return row;
            return null;
        }

        public static int Int(XElement row, string attribute) { return (int)row.Attribute(attribute); }
    }
}
