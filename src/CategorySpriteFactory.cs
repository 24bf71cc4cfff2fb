/*
 * Holds an inspector-set array of named sprite pairs and finds one by exact, case-sensitive name.
 * It returns the first match, or null when no entry matches.
 */
using System;
using UnityEngine;

[Serializable]
public class CategorySpriteFactory 
{
    [Serializable]
    public class SpriteInfo
    {
        public string Name;
        public Sprite InactiveSprite;
        public Sprite ActiveSprite;
    }

    public SpriteInfo[] Infos;

    public SpriteInfo GetSpriteInfo(string name)
    {
        foreach (var info in Infos)
        {
            if (info.Name.Equals(name))
            {
                return info;
            }
        }

        return null;
    }
}
