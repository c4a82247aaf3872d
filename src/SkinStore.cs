/*
 * A component holding the ordered list of Skin entries, which is indexed by position. The
 * condition and limit fields apply to Condition skins, and skinPlatform applies to Shareable
 * skins.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinStore : MonoBehaviour
{
    [System.Serializable]
    public class Skin
    {
        public string name;
        public SkinType skinType;
        public Sprite skinSprite;
        public Color outlineColor = Color.white;
        public SkinCondition skinCondition;
        public int limit;
        public SkinPlatform skinPlatform;
    }

    public List<Skin> Skins = new List<Skin>();
}
