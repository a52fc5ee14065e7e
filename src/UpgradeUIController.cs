/*
 * Plays an evolution animation and builds the active insect's sprite with split animations.
 * StartPlay shows the role image and the Evolution sprite and plays Part1. Part1's completion
 * callback plays Part2 and swaps in the upgraded role image. Part2's completion hides the sprite;
 * a second later the trial textures are reloaded and the other UI panel is dismissed.
 * CreatActiveInsect loads the insect prefab through GetInsectByType, which mirrors it for the
 * right side and splits its animations using a per-type table.
 */
using System;
using UnityEngine;
using Assets.InsectsWarGame;

public class UpgradeUIController : MonoBehaviour
{

    public Transform Parent;
    public PackedSprite Evolution;
    public UIPanelManager OtherUIManager;
    public Material M_Trials;
    public SimpleSprite Image;

    GameObject cur;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Evolution is shown and hidden by scale, 1 here and 0 in StopPlay, rather than by activation.
    /// </summary>
    public void StartPlay()
    {
        Image.renderer.material.SetTexture("_MainTex",Assets.OO.Script_OO.Culture.SceneInfo.CurrentInsect.Begin_RoleImage);
        
        Evolution.transform.localScale = new Vector3(1,1,1);
        Evolution.PlayAnim("Part1", 0);
        // The completion delegate is replaced at each stage, so Part1's end leads to PlayPart2 and
        // Part2's end leads to StopPlay.
        Evolution.SetAnimCompleteDelegate(PlayPart2);
    }

    void PlayPart2(SpriteBase sprite)
    {
        Evolution.PlayAnim("Part2", 0);
        Evolution.SetAnimCompleteDelegate(StopPlay);
        Image.renderer.material.SetTexture("_MainTex", Assets.OO.Script_OO.Culture.SceneInfo.CurrentInsect.Upgraded_RoleImage);

    }
    void StopPlay(SpriteBase sprite)
    {
        Evolution.StopAnim();
        Evolution.transform.localScale = new Vector3(0, 0, 0);
        // UIDismiss runs one second after the animation stops, leaving the upgraded role image on
        // screen until then.
        Invoke("UIDismiss", 1);
    }
    void UIDismiss()
    {
        // Unloads the managed textures first, then loads M_Trials again before the panel is
        // dismissed.
        Assets.OO.Script_OO.Culture.TexturesManager.UnloadAssets();
        Assets.OO.Script_OO.Culture.TexturesManager.LoadTex(M_Trials);
        OtherUIManager.Dismiss();
    }

    void CreatActiveInsect(bool IsUpgrade)
    {
        // Built unmirrored as the left-side insect, then parented under Parent at z -3.
        GameObject insectLeft = GetInsectByType(true, GameInfo.localPlayer.ActiveInsect.WarInsectType, IsUpgrade);
        WarInsectControl wic = insectLeft.GetComponent<WarInsectControl>();
        InsectsWarGame.Alt.TexturesManagerAdvance.LoadAsset(insectLeft);
        // Every effect object is switched off, so only the insect sprite shows.
        for (int i = 0; i < wic.ACTIVE_EFFECT.Length; i++)
        {
            wic.ACTIVE_EFFECT[i].SetActiveRecursively(false);
        }
        insectLeft.transform.parent = Parent;
        insectLeft.transform.position = new Vector3(0, 0, -3f);

        wic.WarInsectSkillEngine.TargetHighlyToxicCount = 3;
        insectLeft.GetComponent<PackedSprite>().animations[0].loopCycles = -1;
        cur = insectLeft;
    }


    GameObject GetInsectByType(bool isLeft, Assets.InsectsWarGame.Entity.WarInsectType wit, bool isUpgradedVersion)
    {

        string PrefabName = string.Empty;
        string VersionName = isUpgradedVersion ? "Advanced" : string.Empty;
        // Example: an upgraded Mantis loads Prefabs/WarInsects/Mantis/leftMantisAdvanced, while
        // the base version has no suffix.
        PrefabName = "Prefabs/WarInsects/" + wit.ToString() + "/left" + wit.ToString() + VersionName;

        GameObject wie = UnityEngine.Object.Instantiate(Resources.Load(PrefabName)) as GameObject;
        if (!isLeft)
        {
            // Right-side insects reuse the left prefab, mirrored by negating the x scale.
            wie.transform.localScale = new Vector3(-wie.transform.localScale.x, wie.transform.localScale.y, wie.transform.localScale.z);
        }
        // Each table gives, for the sprite's animations 1 to 4 in order, the frame at which that
        // animation is cut in two. Types with no case get no extra animations.
        if (!isUpgradedVersion)
        {
            switch (wit)
            {
                case Assets.InsectsWarGame.Entity.WarInsectType.Mantis://螳螂
                    PackedSprite ps1 = wie.GetComponent<PackedSprite>();
                    int[] SpriteSplitNum1 = { 2, 8, 9, 13 };
                    AddWarInsectUVAnimation(ref ps1, SpriteSplitNum1);
                    break;
                case Assets.InsectsWarGame.Entity.WarInsectType.Scorpion://蝎子
                    PackedSprite ps2 = wie.GetComponent<PackedSprite>();
                    int[] SpriteSplitNum2 = { 6, 6, 5, 9 };
                    AddWarInsectUVAnimation(ref ps2, SpriteSplitNum2);
                    break;
                case Assets.InsectsWarGame.Entity.WarInsectType.Locust://蝗虫
                    PackedSprite ps3 = wie.GetComponent<PackedSprite>();
                    int[] SpriteSplitNum3 = { 4, 5, 8, 9 };
                    AddWarInsectUVAnimation(ref ps3, SpriteSplitNum3);
                    break;
                case Assets.InsectsWarGame.Entity.WarInsectType.Alternatus://天牛
                    PackedSprite ps4 = wie.GetComponent<PackedSprite>();
                    int[] SpriteSplitNum4 = { 6, 5, 9, 15 };
                    AddWarInsectUVAnimation(ref ps4, SpriteSplitNum4);
                    break;
                case Assets.InsectsWarGame.Entity.WarInsectType.Wasp://黄蜂
                    PackedSprite ps5 = wie.GetComponent<PackedSprite>();
                    int[] SpriteSplitNum5 = { 5, 4, 3, 12 };
                    AddWarInsectUVAnimation(ref ps5, SpriteSplitNum5);
                    break;
                case Assets.InsectsWarGame.Entity.WarInsectType.Butterfly://蝴蝶
                    PackedSprite ps6 = wie.GetComponent<PackedSprite>();
                    int[] SpriteSplitNum6 = { 9, 5, 7, 8 };
                    AddWarInsectUVAnimation(ref ps6, SpriteSplitNum6);
                    break;
                
            }
        }
        else
        {
            switch (wit)
            {
                case Assets.InsectsWarGame.Entity.WarInsectType.Mantis://螳螂
                    PackedSprite ps1 = wie.GetComponent<PackedSprite>();
                    int[] SpriteSplitNum1 = { 11, 4, 7, 10 };
                    AddWarInsectUVAnimation(ref ps1, SpriteSplitNum1);
                    break;
                case Assets.InsectsWarGame.Entity.WarInsectType.Scorpion://蝎子
                    PackedSprite ps2 = wie.GetComponent<PackedSprite>();
                    int[] SpriteSplitNum2 = { 6, 3, 6, 9 };
                    AddWarInsectUVAnimation(ref ps2, SpriteSplitNum2);
                    break;
                case Assets.InsectsWarGame.Entity.WarInsectType.Locust://蝗虫
                    PackedSprite ps3 = wie.GetComponent<PackedSprite>();
                    int[] SpriteSplitNum3 = { 7, 10, 8, 9 };
                    AddWarInsectUVAnimation(ref ps3, SpriteSplitNum3);
                    break;
                case Assets.InsectsWarGame.Entity.WarInsectType.Alternatus://天牛
                    PackedSprite ps4 = wie.GetComponent<PackedSprite>();
                    int[] SpriteSplitNum4 = { 7, 7, 8, 10 };
                    AddWarInsectUVAnimation(ref ps4, SpriteSplitNum4);
                    break;
                case Assets.InsectsWarGame.Entity.WarInsectType.Wasp://黄蜂
                    PackedSprite ps5 = wie.GetComponent<PackedSprite>();
                    int[] SpriteSplitNum5 = { 6, 6, 8, 17 };
                    AddWarInsectUVAnimation(ref ps5, SpriteSplitNum5);
                    break;
                case Assets.InsectsWarGame.Entity.WarInsectType.Butterfly://蝴蝶
                    PackedSprite ps6 = wie.GetComponent<PackedSprite>();
                    int[] SpriteSplitNum6 = { 10, 10, 13, 5 };
                    AddWarInsectUVAnimation(ref ps6, SpriteSplitNum6);
                    break;
                
            }
        }
        return wie;
    }



    /// <summary>
    /// For each i, animation i + 1 is split at splitIndex[i] into two new animations added to the
    /// sprite: frames 0 to splitIndex[i] - 1, then the rest. Example: the base Mantis value 2 on a
    /// 10-frame animation gives clips of 2 and 8 frames. The sprite needs at least
    /// splitIndex.Length + 1 animations, and no split may exceed its animation's frame count.
    /// Otherwise an array gets a negative size or a frame read runs past the end.
    /// </summary>
    void AddWarInsectUVAnimation(ref PackedSprite ps, int[] splitIndex)
    {
        for (int i = 0; i < splitIndex.Length; i++)
        {
            UVAnimation ua1 = new UVAnimation();
            SPRITE_FRAME[] sf1 = new SPRITE_FRAME[splitIndex[i]];
            for (int j = 0; j < splitIndex[i]; j++)
            {
                sf1[j] = ps.animations[i + 1].GetFrame(j);
            }
            ua1.AppendAnim(sf1);
            ps.AddAnimation(ua1);

            UVAnimation ua2 = new UVAnimation();
            int totalFrame = ps.animations[i + 1].GetFrameCount();
            SPRITE_FRAME[] sf2 = new SPRITE_FRAME[totalFrame - splitIndex[i]];
            int sf2Count = 0;
            for (int j = splitIndex[i]; j < totalFrame; j++)
            {
                sf2[sf2Count] = ps.animations[i + 1].GetFrame(j);
                sf2Count++;
            }
            ua2.AppendAnim(sf2);
            ps.AddAnimation(ua2);
        }
    }

}
