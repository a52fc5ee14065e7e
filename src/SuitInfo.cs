/*
 * Drives one suit or equipment card. SetSuitInfo fills its name, stat and bonus texts and its logo
 * texture from an EquipmentTable row, and SetCollectState swaps the collect image. StartState arms
 * a reveal that Update starts on the next frame: the beam, second halo and logo grow while the
 * other group shrinks, then Invoke chains GoToPart1 and GoToPart2. Reset puts every piece back to
 * its start scale, position and alpha, so the reveal can be played again.
 */
using UnityEngine;
using Assets.OO.Script_OO.Culture;

public class SuitInfo : MonoBehaviour {

    /// <summary>
    /// Only Step1 makes Update act; Normal, Step2 and End leave it idle.
    /// </summary>
    public enum SuitState
    {
        //默认状态
        Normal = 0,
        //第一步
        Step1 = 1,
        //第二部
        Step2 = 2,
        //结束
        End = 3,

    }

    public SimpleSprite Collect;
    /// <summary>
    /// logo光柱
    /// </summary>
    public GameObject Beam;
    /// <summary>
    /// 光环2
    /// </summary>
    public GameObject Halo2;
    /// <summary>
    /// 装备logo
    /// </summary>
    public GameObject Logo;
    /// <summary>
    /// logo组
    /// </summary>
    public GameObject LogoGroup;

    public GameObject OtherGroup;

    public SimpleSprite LogoImage;

    public SpriteText F_Name; 
    public SpriteText F_BurstingProbability;
    public SpriteText F_SkillsProbability;
    public SpriteText F_BattergProbability;

    public int Count; 

    public SuitState _state;

    // Use this for initialization
    void Start () {
    
    }
	
	// Update is called once per frame
	void Update () {
        switch (_state)
        {
            case SuitState.Normal:
                break;
            // Runs for one frame only, because the state drops back to Normal at the end of this
            // case. Timeline: at 0s the three pieces scale to 1 over 0.5s and OtherGroup to 0 over
            // 0.3s; at 0.5s GoToPart1 shrinks the beam; at 1.0s GoToPart2 fades and moves
            // LogoGroup.
            case SuitState.Step1:
                Beam.GetComponent<Rotation>().StartRotate();
                iTween.ScaleTo(Beam, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.5f, "easetype", iTween.EaseType.linear));
                iTween.ScaleTo(Halo2, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.5f, "easetype", iTween.EaseType.linear));
                iTween.ScaleTo(Logo, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.5f, "easetype", iTween.EaseType.linear));

                iTween.ScaleTo(OtherGroup, iTween.Hash("scale", new Vector3(0f, 0f, 0f), "time", 0.3f, "easetype", iTween.EaseType.linear));
                Invoke("GoToPart1", 0.5f);
                _state = SuitState.Normal;
                break;
            case SuitState.Step2:
                break;
            case SuitState.End:
                break;
            default:
                break;
        }
	}

    public void SetCollectState(int num)
    {
        Count = num;
        // The path is built from the number, e.g. num 3 loads CollectTex/Collect3 from a Resources
        // folder.
        var tex = (Texture)Resources.Load("CollectTex/Collect" + num);
        Collect.renderer.material.SetTexture("_MainTex", tex); 
    }

    public void SetSuitInfo(EquipmentTable SuitInfo)
    {
        F_BurstingProbability.Text = "使用等级：" + SuitInfo.UseLevel;
        // Type 1 shows one attack stat in F_SkillsProbability; because these are separate ifs, the
        // last positive one wins, so BatterForce overrides BurstingForce, which overrides Attack.
        if (SuitInfo.Type == 1)
        {
            if (SuitInfo.Attack > 0)
            {
                F_SkillsProbability.Text = "攻击力：" + SuitInfo.Attack;
            }
            if (SuitInfo.BurstingForce > 0)
            {
                F_SkillsProbability.Text = "爆杀力：" + SuitInfo.BurstingForce;
            }
            if (SuitInfo.BatterForce > 0)
            {
                F_SkillsProbability.Text = "连击力：" + SuitInfo.BatterForce;
            }
        }
        else
        {
            // Other types use else-if chains, so the first positive value wins: Defense before
            // Life, then batter, bursting and skills probability in that order. A text whose
            // values are all zero keeps its earlier content.
            if (SuitInfo.Defense > 0)
            {
                F_SkillsProbability.Text = "防御力：" + SuitInfo.Defense;
            }
            else if (SuitInfo.Life > 0)
            {
                F_SkillsProbability.Text = "生命值：" + SuitInfo.Life;
            }

            if (SuitInfo.BattergProbability > 0)
            {
                F_BattergProbability.Text = "连：+ " + SuitInfo.BattergProbability + "%";
            }
            else if (SuitInfo.BurstingProbability > 0)
            {
                F_BattergProbability.Text = "爆：+ " + SuitInfo.BurstingProbability + "%";
            }
            else if (SuitInfo.SkillsProbability > 0)
            {
                F_BattergProbability.Text = "技：+ " + SuitInfo.SkillsProbability + "%";
            }
        }

        // Only the first returned entry is used, as the display name; the logo is looked up under
        // TreLogo by the row's Name.
        var info2 = EquipmentTable.GetEquipmentChineseInfo(SuitInfo.Name, SuitInfo.Type, SuitInfo.Level);
        F_Name.Text = info2[0];
        var tex2 = (Texture)Resources.Load("TreLogo/" + SuitInfo.Name);
        LogoImage.renderer.material.SetTexture("_MainTex", tex2); 
    }

    public void StartState()
    {
        _state = SuitState.Step1;
    }

    /// <summary>
    /// Only changes the state; tweens and Invoke calls already started keep running.
    /// </summary>
    public void StopState()
    {
        _state = SuitState.Normal;
    }

    void GoToPart1()
    {
        iTween.ScaleTo(Beam, iTween.Hash("scale", new Vector3(0f, 0f, 0f), "time", 0.5f, "easetype", iTween.EaseType.linear));
        Invoke("GoToPart2",0.5f);
    }

    void GoToPart2()
    {
        iTween.FadeTo(LogoGroup, iTween.Hash("alpha", 0f, "time", 0.9f, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(LogoGroup, iTween.Hash("position", new Vector3(108f,-20,-2f), "time", 0.8f, "easetype", iTween.EaseType.easeInQuad));
    }

    /// <summary>
    /// Zero-time tweens snap the scales back (0.2 for beam and halo, 0.55 for the logo, 1 for the
    /// other group) before positions, alpha and the collect image are reset.
    /// </summary>
    public void Reset()
    {
        //光柱
        iTween.ScaleTo(Beam, iTween.Hash("scale", new Vector3(0.2f, 0.2f, 0.2f), "time", 0f, "easetype", iTween.EaseType.linear));
        //光环2
        iTween.ScaleTo(Halo2, iTween.Hash("scale", new Vector3(0.2f, 0.2f, 0.2f), "time", 0f, "easetype", iTween.EaseType.linear));
        //图标
        iTween.ScaleTo(Logo, iTween.Hash("scale", new Vector3(0.55f, 0.55f, 0.55f), "time", 0f, "easetype", iTween.EaseType.linear));
        //其他
        iTween.ScaleTo(OtherGroup, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0f, "easetype", iTween.EaseType.linear));

        //LogoGroup
        LogoGroup.transform.localPosition = new Vector3(0f, 0f, 0f);

        //Beam
        Beam.transform.localPosition = new Vector3(0f, 0f, 0f);
        //Halo2
        Halo2.transform.localPosition = new Vector3(0f, 0f, 0f); 
        //Logo
        Logo.transform.localPosition = new Vector3(0f, 0f, -3f); 


        iTween.FadeTo(LogoGroup, iTween.Hash("alpha", 1f, "time", 0f, "easetype", iTween.EaseType.linear));

        SetCollectState(0);
    }

}
