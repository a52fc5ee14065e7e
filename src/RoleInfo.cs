/*
 * Fills a role panel: SetRoleTexture swaps the portrait and name textures, and SetRoleData writes
 * the local player's ActiveInsect stats into the labels after InitializeData.
 */
using UnityEngine;
using Assets.InsectsWarGame.Entity;
using Assets.InsectsWarGame.Entity.Goods;

public class RoleInfo : MonoBehaviour {
    public SimpleSprite RoleImage;
    public SimpleSprite Name;
    public SpriteText Attack;
    public SpriteText Defense;
    public SpriteText Hp;
    public SpriteText Level;
    public SpriteText Batter;
    public SpriteText Bursting;
    public SpriteText AttackProbability;
    public SpriteText BurstingProbability;
    public SpriteText SkillsProbability;
    public SpriteText BattergProbability;
    void Start() {
       
    }

    void Update() {

    }

    public void SetRoleTexture(Texture tex,Texture name) {
        RoleImage.renderer.material.SetTexture("_MainTex", tex);
        Name.renderer.material.SetTexture("_MainTex", name);
    }

    /// <summary>
    /// Reads whichever insect is active, so a caller that wants a specific one must make it active
    /// first, as BeginRole.SetActive does. Unlike BeginUIController, it adds no 120% note for
    /// Alternatus or Wasp, and the level label gets the bare number.
    /// </summary>
    public void SetRoleData() {
        GameInfo.localPlayer.ActiveInsect.InitializeData();
        WarInsect curInsect = new WarInsect();

        curInsect = GameInfo.localPlayer.ActiveInsect;
        Level.Text = curInsect.Level.ToString();
        Attack.Text = "攻击力："+curInsect.AttackForce.ToString();
        Defense.Text = "防御力："+curInsect.Defense.ToString();
        Hp.Text = "生命力：" + curInsect.Hp.ToString();
        Batter.Text = "连击力：" + curInsect.BatterForce.ToString();
        Bursting.Text = "爆杀力：" + curInsect.ExplosionKilledForce.ToString();
        AttackProbability.Text = "攻：" + curInsect.AttackProbability.ToString() + "%";
        BurstingProbability.Text = "爆：" + curInsect.CritProbability.ToString() + "%";
        SkillsProbability.Text = "技：" + curInsect.SkillsProbability.ToString() + "%";
        BattergProbability.Text = "连：" + curInsect.BatterProbability.ToString() + "%";
    }

  
}
