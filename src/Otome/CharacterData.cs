/*
 * Describes one character's setup, with every field marked for OtomeImporter import: name, type,
 * scale, position, rotation, starting animation state and offset, animator names, and equipment
 * names.
 */
using Otome;
using System.Collections.Generic;
using UnityEngine;

namespace Otome
{
    [System.Serializable]
    public class CharacterData : OtomeImporter
    {
        [OtomeImportAttribute(false)]
        public string Name;
        [OtomeImportAttribute(false)]
        public CharacterType type;
        [OtomeImportAttribute(false)]
        public float scale;
        [OtomeImportAttribute(false)]
        public Vector3 position;
        [OtomeImportAttribute(false)]
        public Vector3 rotate;
        [OtomeImportAttribute(false)]
        public string InitState;
        [OtomeImportAttribute(false)]
        public float InitStartOffset;

        [OtomeImportAttribute(false)]
        public string AnimatorName;
        [OtomeImportAttribute(false)]
        public string FaceAnimatorName;
        [OtomeImportAttribute(false)]
        public List<string> equips = new List<string>();

        /// <summary>
        /// Counts consecutive cells from col that contain an underscore, stopping at the first cell
        /// that does not. For example, "hat_01", "shoe_02", "Idle" gives 2. Because i and col
        /// advance together, the loop covers col through the row's column count.
        /// </summary>
        private int GetEquipsCount(CSVReader reader, int col)
        {
            int count = 0;
            for (int i = col; i <= reader.GetColumnCount(reader.Row); i++)
            {
                string res = reader.GetString(col++);
                if (res.Contains("_"))
                {
                    count++;
                }
                else
                {
                    break;
                }
            }
            return count;
        }
                       
        public override string ToString()
        {
            return "Character";
        }

    }       
}
