/*
 * Loads textures from the Resources folder under Assets/ and sets them as materials' mainTexture.
 * LoadTex records each texture and its material in two parallel lists at the same index. The two
 * unload methods walk those lists to release textures and clear the material slots, so every add
 * and remove must keep both lists in step. Textures set through LoadingTexture are not recorded
 * and are not released by the unload methods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


namespace Assets.OO.Script_OO.Culture
{

    /// <summary>
    /// Textures manager.
    /// 加载图片
    /// </summary>
    public class TexturesManager
    {

        public static Texture OOAtlas1;

        public static Texture OOAtlas2;

        public static Texture lighting;

        public static Texture Failure;

        public static Texture Begin;

        /// <summary>
        /// 用于存储已经加载的texture
        /// </summary>
        public static IList<Texture> UnloadTex = new List<Texture>();

        /// <summary>
        /// 用于存储已经加载过texture的材质，用于清空材质的texture引用
        /// </summary>
        public static IList<Material> UnloadObj = new List<Material>();

        /// <summary>
        /// 更换整体屏幕界面material、texture 加载到material的mainTexture上
        /// </summary>
        /// <param name="ObjOOAtlas1"></param>
        /// <param name="ObjOOAtlas2"></param>
        /// <param name="Objlighting"></param>
        /// <param name="ObjFailure"></param>
        public static void LoadingTexture(Material ObjOOAtlas1, Material ObjOOAtlas2, Material Objlighting, Material ObjFailure)
        {
            // Paths are fixed names under Resources/Assets. A missing asset gives null, which is
            // then assigned to the material.
            OOAtlas1 = Resources.Load("Assets/OOAtlas1") as Texture;

            OOAtlas2 = Resources.Load("Assets/OOAtlas2") as Texture;

            lighting = Resources.Load("Assets/lighting") as Texture;

            Failure = Resources.Load("Assets/Failure") as Texture;

            ObjOOAtlas1.mainTexture = OOAtlas1;

            ObjOOAtlas2.mainTexture = OOAtlas2;

            Objlighting.mainTexture = lighting;

            ObjFailure.mainTexture = Failure;

        }

        /// <summary>
        /// 动态加载resource中的texture，用UI插件不展开自动设置图片大小
        /// </summary>
        /// <param name="material">需要加载texture的材料</param>
        public static void LoadTex(Material material) 
        {
            Debug.Log("material" + material.name);
            // The texture path is the material's own name, so a material named X needs a texture
            // at Resources/Assets/X.
            Texture text = Resources.Load("Assets/" + material.name) as Texture;

            material.mainTexture = text;
            UnloadTex.Add(text);
            UnloadObj.Add(material); 

        }

        /// <summary>
        /// 释放构造材料时已加载的资源
        /// </summary>
        public static void UnloadAssets()
        {
            // Relies on UnloadObj[i] being the material loaded with UnloadTex[i]. Clearing
            // mainTexture stops the material from pointing at the released texture.
            for (int i = 0; i < UnloadTex.Count; i++)
            {
                Resources.UnloadAsset(UnloadTex[i]);
                UnloadObj[i].mainTexture = null;
            }

            UnloadTex.Clear();
            UnloadObj.Clear();
        }

        /// <summary>
        /// 释放指定名称的已加载资源
        /// </summary>
        /// <param name="name"></param>
        public static void UnloadAsset(string name)
        {
            // Matches by texture name, so every recorded texture with that name is released. After
            // a removal, i steps back so the entry shifted into slot i is checked next.
            for (int i = 0; i < UnloadTex.Count; i++)
            {
                if (name == UnloadTex[i].name)
                {
                    Resources.UnloadAsset(UnloadTex[i]);
                    UnloadTex.Remove(UnloadTex[i]);
                    UnloadObj[i].mainTexture = null;
                    UnloadObj.Remove(UnloadObj[i]);
                    i--;
                }
            }
        }
    }
}
