using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;

namespace TileLib
{
    /// <summary>
    /// One key/value pair of a level object; the value is element text so line breaks survive.
    /// </summary>
    public class LevelObjectProperty
    {
        private string key;
        public string Key
        {
            get { return key; }
            set { key = value; }
        }

        private string value;
        public string Value
        {
            get { return this.value; }
            set { this.value = value; }
        }
    }//End class LevelObjectProperty

    /// <summary>
    /// A level object's properties, serialised as
    /// &lt;Properties&gt;&lt;Property&gt;&lt;Key/&gt;&lt;Value/&gt;&lt;/Property&gt;...&lt;/Properties&gt;.
    /// </summary>
    public class LevelObjectProperties
    {
        private List<LevelObjectProperty> propertyList = new List<LevelObjectProperty>();
        [XmlElement("Property")]
        public List<LevelObjectProperty> PropertyList
        {
            get { return propertyList; }
            set { propertyList = value; }
        }

        /// <summary>
        /// Null when the key is missing.
        /// </summary>
        public string GetProperty(string name)
        {
            foreach (LevelObjectProperty property in propertyList)
            {
                if (property.Key == name)
                    return property.Value;
            }
            return null;
        }

        public bool PropertyExists(string name)
        {
            foreach (LevelObjectProperty property in propertyList)
            {
                if (property.Key == name)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Invariant culture; false, with the caller's default left in value, when the key is
        /// missing or not a number.
        /// </summary>
        public bool TryGetProperty(string name, ref int value)
        {
            int parsed;
            string text = GetProperty(name);
            if (text == null || !int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed))
                return false;
            value = parsed;
            return true;
        }

        public bool TryGetProperty(string name, ref float value)
        {
            float parsed;
            string text = GetProperty(name);
            if (text == null || !float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed))
                return false;
            value = parsed;
            return true;
        }
    }//End class LevelObjectProperties
}
