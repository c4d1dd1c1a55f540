/*
 * Carries the data for building one character: skin id, character type, and a map from item slot
 * to cloth name. The TranslateCloths overloads fill that map from raw names, from a list of item
 * ids looked up in ItemDB, or from a dictionary whose values are item ids. The factory reads the
 * map through GetItemDataByType and IsContainsType.
 */
using UnityEngine;
using System.Collections.Generic;
using AssetManage;

namespace RoleCreation
{
    public class CharacterOrder : RoleOrder
    {
        public int SkinId;
        public CharacterType actorType;
        public Dictionary<ItemType, string> Cloths = new Dictionary<ItemType, string>();
        
        /// <summary>
        /// The slot is inferred from each name. A second name for the same slot makes
        /// Dictionary.Add throw, and so do two names that match no prefix, because both map to
        /// ItemPartBegin.
        /// </summary>
        public void TranslateCloths(List<string> cloths)
        {
            foreach (var cloth in cloths)
            {
                ItemType type = ItemNameToItemType(cloth);
                Cloths.Add(type, cloth);
            }
        }

        /// <summary>
        /// Only the dictionary's values are used, as item ids, and unknown ids are skipped. A
        /// second item for a slot that is already filled makes Add throw. The item's icoName
        /// becomes the cloth name.
        /// </summary>
        public void TranslateCloths(Dictionary<string, int> dic)
        {
            foreach(int id in dic.Values)
            {
                ItemData data = ItemDB.Instance.GetItemById(id);
                if(data != null )
                {
                    Cloths.Add( data.type, data.icoName);
                }
            }
        }

        /// <summary>
        /// A slot that is already filled is left alone, so the first id for each slot wins.
        /// </summary>
        public void TranslateCloths(List<int>cloths)
        {
            foreach (int cloth in cloths)
            {
                ItemData data = ItemDB.Instance.GetItemById(cloth);
                if (data != null)
                {
                    if(!Cloths.ContainsKey(data.type))
                    {
                        Cloths.Add(data.type, data.icoName);
                    }
                }
            }
        }
        /// <summary>
        /// Returns null, not the empty string, for a missing slot, because TryGetValue resets the
        /// out value.
        /// </summary>
        public string GetItemDataByType(ItemType type)
        {
            string itemData = string.Empty;
            Cloths.TryGetValue(type, out itemData);
            return itemData;
        }

        public bool IsContainsType(ItemType type)
        {
            return Cloths.ContainsKey(type);
        }

        /// <summary>
        /// Prefixes are checked in order as substrings, and a name that matches none maps to
        /// ItemPartBegin.
        /// </summary>
        ItemType ItemNameToItemType(string name)
        {
            ItemType type = ItemType.ItemPartBegin;
            if (name.Contains("hair_"))
            {
                type = ItemType.Hair;
            }
            else if (name.Contains("dress_"))
            {
                type = ItemType.Dress;
            }
            else if (name.Contains("coat_"))
            {
                type = ItemType.Coat;
            }
            else if (name.Contains("pants_"))
            {
                type = ItemType.Pants;
            }
            else if (name.Contains("socks_"))
            {
                type = ItemType.Socks;
            }
            else if (name.Contains("shoes_"))
            {
                type = ItemType.Shoes;
            }
            else if (name.Contains("headwear_"))
            {
                type = ItemType.Headwear;
            }
            else if (name.Contains("face_"))
            {
                type = ItemType.Face;
            }
            else if (name.Contains("gloves_"))
            {
                type = ItemType.Gloves;
            }
            else if (name.Contains("wing_"))
            {
                type = ItemType.Wing;
            }
            else if (name.Contains("hip_"))
            {
                type = ItemType.Hip;
            }
            else if (name.Contains("lefthand_"))
            {
                type = ItemType.Lefthand;
            }
            else if (name.Contains("righthand_"))
            {
                type = ItemType.Righthand;
            }
            else if (name.Contains("makeup_"))
            {
                type = ItemType.Makeup;
            }
            else if (name.Contains("tattoo_"))
            {
                type = ItemType.Tattoo;
            }
            else if (name.Contains("earring_"))
            {
                type = ItemType.Earring;
            }
            else if (name.Contains("necklace_"))
            {
                type = ItemType.Necklace;
            }
            else if (name.Contains("bangle_"))
            {
                type = ItemType.Bangle;
            }
            else if (name.Contains("anklet_"))
            {
                type = ItemType.Anklet;
            }
            else if (name.Contains("leglet_"))
            {
                type = ItemType.Leglet;
            }
            else if (name.Contains("shoulder_"))
            {
                type = ItemType.Shoulder;
            }
            else if (name.Contains("cloak_"))
            {
                type = ItemType.Cloak;
            }
            else if (name.Contains("head_"))
            {
                type = ItemType.Head;
            }
            else if (name.Contains("hand_"))
            {
                type = ItemType.Hand;
            }


            return type;
        }
    }
}
