/*
 * Plain data classes for the sections of a unit and the connectors attached to them. Each holds a
 * position and box dimensions, and a connector also holds a normal vector for the direction it
 * faces.
 */
using System.Collections.Generic;

namespace PrivoNo 
{
    public class Section
    {
        public string name;
        public string russianName;
        public string nomenclatureName;
        public int numInPlant; 
        public double positionX;
        public double positionY;
        public double positionZ;
        public double length;
        public double width;
        public double height;
        /// <summary>
        /// These internal fields are visible only inside this assembly.
        /// </summary>
        internal string direction;
        internal string iconPostfix;
        internal string shape;
        internal int level;
        /// <summary>
        /// The only field with an explicit initialiser; the others take the language defaults of
        /// null or zero.
        /// </summary>
        public bool doNotDrawBase = false;
        /// <summary>
        /// Not initialised, so it stays null until a dictionary is assigned.
        /// </summary>
        public Dictionary<string, KeyValuePair<string, string>> additionalParameters;
    }

    public class ConnectorSection
    {
        public string type;
        public int numInPlant;
        public double positionX;
        public double positionY;
        public double positionZ;
        public double width;
        public double height;
        /// <summary>
        /// The three components form the connector's normal vector.
        /// </summary>
        public double normalX;
        public double normalY;
        public double normalZ;
    }
}
