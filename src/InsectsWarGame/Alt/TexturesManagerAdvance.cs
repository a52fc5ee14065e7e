/*
 * Keeps one static list, shared by all callers, that pairs each material with the texture loaded
 * for it from Resources. The load overloads skip a material already in the list, put the loaded
 * texture on it as mainTexture and record the pair. The unload overloads clear mainTexture,
 * release the texture through Resources.UnloadAsset and drop the pair. A material must go through
 * a load call before an unload call can find it.
 */
using System;
using System.Collections.Generic;
using Pitaya;
using UnityEngine;
using InsectsWarGame.Alt;


namespace InsectsWarGame.Alt
{
    public class TexturesManagerAdvance
    {
        private static List<SourceObject> _war_sourceobject_box = new List<SourceObject>();

        public static void LoadAsset(Material mat)
        {
            // Matches by reference, so a material that is already recorded is not loaded again.
            if (IfHaveLoaded(mat))
                return;

            // Strips the " (Instance)" suffix that Unity adds to copied materials, so "Wing
            // (Instance)" loads "WarAssets/Wing". A missing asset gives null, which is still
            // recorded, so later loads of this material are skipped.
            Texture source = Resources.Load("WarAssets/" + mat.name.Replace(" (Instance)", string.Empty)) as Texture;
            mat.mainTexture = source;

            SourceObject slist = new SourceObject();
            slist.Texture = source;
            slist.Material = mat;
            _war_sourceobject_box.Add(slist);
        }

        public static void LoadAsset(Material mat, string path)
        {
            if (IfHaveLoaded(mat))
                return;

            Texture source = Resources.Load(path) as Texture;
            mat.mainTexture = source;
            // Logs only when a texture was found; a failed load is recorded all the same.
            if (mat.mainTexture != null)
            {
                Debug.Log("MAT.NAME:" + mat.name.ToUpper() + " IS LOADED!");
            }
            SourceObject slist = new SourceObject();
            slist.Texture = source;
            slist.Material = mat;
            _war_sourceobject_box.Add(slist);
        }

        public static void LoadAsset(GameObject obj)
        {
            // Needs a PackedSprite component on obj and takes the material of its renderer.
            LoadAsset(obj.GetComponent<PackedSprite>().renderer.material);
        }

        public static void UnloadAssets()
        {
            // The step "i--, i++" leaves i at 0, so every pass handles the first entry and removes
            // it until the list is empty. For example, three pairs take three passes.
            for (int i = 0; i < _war_sourceobject_box.Count; i--, i++)
            {
                _war_sourceobject_box[i].Material.mainTexture = null;
                Resources.UnloadAsset(_war_sourceobject_box[i].Texture);
                Debug.Log("MAT.NAME:" + _war_sourceobject_box[i].Material.name.ToUpper() + " IS UNLOADED!");
                _war_sourceobject_box.RemoveAt(i);
            }
        }

        public static void UnloadAssets(Material mat)
        {
            for (int i = 0; i < _war_sourceobject_box.Count; i++)
            {
                // Compares by reference, as loading does, so only the exact
                // recorded material is released.
                if (_war_sourceobject_box[i].Material == mat)
                {

                    _war_sourceobject_box[i].Material.mainTexture = null;
                    Resources.UnloadAsset(_war_sourceobject_box[i].Texture);
                    _war_sourceobject_box.RemoveAt(i);
                    i--;
                    // Stops at the first match; loading never records a material twice, so no
                    // other entry can match.
                    break;
                }
            }
        }

        public static void UnloadAssets(GameObject obj)
        {
            Material mat = obj.GetComponent<PackedSprite>().renderer.material;

            for (int i = 0; i < _war_sourceobject_box.Count; i++)
            {
                if (_war_sourceobject_box[i].Material == mat)
                {
                    _war_sourceobject_box[i].Material.mainTexture = null;
                    Resources.UnloadAsset(_war_sourceobject_box[i].Texture);
                    Debug.Log("MAT.NAME:" + _war_sourceobject_box[i].Material.name.ToUpper() + " IS UNLOADED!");
                    _war_sourceobject_box.RemoveAt(i);
                    i--;
                    break;
                }
            }
        }

        private static bool IfHaveLoaded(Material mat)
        {
            for (int i = 0; i < _war_sourceobject_box.Count; ++i)
            {

                // Only the same material object counts as loaded; another material with the
                // same name does not.
                if (_war_sourceobject_box[i].Material == mat)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Holds one pair per loaded material; Texture may be null when the load found nothing.
    /// </summary>
    public class SourceObject
    {
        public Texture Texture { get; set; }
        public Material Material { get; set; }
    }

}
