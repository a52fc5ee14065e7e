/*
 * Reveals a randomly chosen combo skill when this card is clicked, as a chain of timed steps. The
 * click spawns a selection effect; when its animation ends, a skill is picked and its card and a
 * sliding banner appear. Invoke then calls ShowWord, MoveWordsBack, StatusBar and CardVisible in
 * turn. A click counts only when TargetName heads the engine's SelectSkillQueue and the shared
 * l_SKS_Engine.IsLocked is clear. The flag is set at the click and cleared only at the end of the
 * chain, so reveals never overlap, and two static slots keep one shrunken skill card per side.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using InsectsWarGame.ObjectScript;

public class ClickHandle : MonoBehaviour
{
    /// <summary>
    /// Name that must be first in SelectSkillQueue for a click to count.
    /// </summary>
    public string TargetName;
    public GameObject SKS_Engine;

    /// <summary>
    /// Skill drawn in CardEffectAnimCompleteHandle; it names the prefabs loaded and the value
    /// parsed into WST in MoveWordsBack.
    /// </summary>
    private string _targetName = string.Empty;
    private List<string> _skns;
    private GameObject _targetCard;
    private GameObject _skillWord;
    private GameObject _skillWordsBackground;
    private GameObject _selectSkillEffect;

    /// <summary>
    /// Static, so shared by every ClickHandle: the card parked on each side, destroyed when that
    /// side picks again.
    /// </summary>
    private static GameObject ___leftTargetCard;
    private static GameObject __rightTargetCard;

    private void Start()
    {
        //组合技能
        _skns = new List<string>();

        // Stored as enum names so Enum.Parse in MoveWordsBack gives back the same WST value.
        _skns.Add(WST.Madness.ToString());
        _skns.Add(WST.Anger.ToString());
        _skns.Add(WST.Outbreak.ToString());
        _skns.Add(WST.Thump.ToString());
        _skns.Add(WST.Behind.ToString());
    }

    private void Update()
    {

    }

    public void Handle()
    {
        // Ignores the click when Direction is right, when another reveal holds the lock, when the
        // war is not in the War state, or when this card is not first in the queue, an empty queue
        // included.
        if (this.SKS_Engine.GetComponent<l_SKS_Engine>().Direction == "right") return;

        if (l_SKS_Engine.IsLocked) return;

        if (GameObject.Find("Camera").GetComponent<ControlEngine>().State != ControlEngine.WarState.War) return;

        var queue = SKS_Engine.GetComponent<l_SKS_Engine>().SelectSkillQueue;
        if (queue.Count > 0)
        {
            if (queue[0] != TargetName) return;
        }
        else return;

        // Locked before any work, so clicks during the chain are dropped.
        l_SKS_Engine.IsLocked = true;

        // Removes child BG/bg3 and places the effect on BG/bg2 at z -9.4; the chain goes on only
        // when the effect's animation completes.
        var goBG = this.transform.FindChild("BG").transform.FindChild("bg3").gameObject;
        Destroy(goBG);

        var position = this.transform.FindChild("BG").transform.FindChild("bg2").gameObject.transform.position + new Vector3(0, 0, 0);
        position = new Vector3(position.x, position.y, -9.4f);

        _selectSkillEffect = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UI/SelectSkillEffect")) as GameObject;
        _selectSkillEffect.transform.position = position;

        _selectSkillEffect.GetComponent<PackedSprite>().SetAnimCompleteDelegate(CardEffectAnimCompleteHandle);
    }

    public void InnerHandle()
    {
        // Same flow as Handle without the direction and war checks, with the effect one unit
        // further right.
        if (l_SKS_Engine.IsLocked) return;

        var queue = SKS_Engine.GetComponent<l_SKS_Engine>().SelectSkillQueue;
        if (queue.Count > 0)
        {
            if (queue[0] != TargetName) return;
        }
        else return;

        l_SKS_Engine.IsLocked = true;

        var goBG = this.transform.FindChild("BG").transform.FindChild("bg3").gameObject;
        Destroy(goBG);

        var position = this.transform.FindChild("BG").transform.FindChild("bg2").gameObject.transform.position + new Vector3(1, 0, 0);
        position = new Vector3(position.x, position.y, -9.4f);

        _selectSkillEffect = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UI/SelectSkillEffect")) as GameObject;
        _selectSkillEffect.transform.position = position;

        _selectSkillEffect.GetComponent<PackedSprite>().SetAnimCompleteDelegate(CardEffectAnimCompleteHandle);
    }

    private void CardEffectAnimCompleteHandle(SpriteBase sprite)
    {
        // Removes the finished sprite component and the effect object, then draws one of the five
        // skills uniformly.
        UnityEngine.Object.Destroy(sprite);
        UnityEngine.Object.Destroy(this._selectSkillEffect);

        var kv = new System.Random();

        //取得技能
        var name = _skns[kv.Next(0, _skns.Count)];
        _targetName = name;

        _skillWordsBackground = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UI/SkillWordsBackground")) as GameObject;
        _targetCard = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UI/SkillCards/" + name)) as GameObject;

        // Left: the banner starts off-screen at x -600 and slides to -69 in 1 s, and the card sits
        // 0.5 above bg2 at z -9.3. The right side mirrors this at 600 to 69, with the card one
        // unit further right.
        if (SKS_Engine.GetComponent<l_SKS_Engine>().Direction == "left")
        {
            this._skillWordsBackground.transform.position = new Vector3(-600, this._skillWordsBackground.transform.position.y, this._skillWordsBackground.transform.position.z);
            this._targetCard.transform.position = this.transform.FindChild("BG").transform.FindChild("bg2").gameObject.transform.position + new Vector3(0, 0.5f, -2);
            _targetCard.transform.position = new Vector3(_targetCard.transform.position.x, _targetCard.transform.position.y, -9.3f);

            iTween.MoveTo(_skillWordsBackground, iTween.Hash(new object[] 
                                             {
                                                 "position",new Vector3(-69f, this._skillWordsBackground.transform.position.y, this._skillWordsBackground.transform.position.z), 
                                                 "time" , 1f
                                             }));
        }
        else
        {
            this._skillWordsBackground.transform.position = new Vector3(600, this._skillWordsBackground.transform.position.y, this._skillWordsBackground.transform.position.z);
            this._targetCard.transform.position = this.transform.FindChild("BG").transform.FindChild("bg2").gameObject.transform.position + new Vector3(1, 0.5f, -2);
            _targetCard.transform.position = new Vector3(_targetCard.transform.position.x, _targetCard.transform.position.y, -9.3f);

            iTween.MoveTo(_skillWordsBackground, iTween.Hash(new object[] 
                                             {
                                                 "position",new Vector3(69f, this._skillWordsBackground.transform.position.y, this._skillWordsBackground.transform.position.z), 
                                                 "time" , 1f
                                             }));
        }

        Invoke("ShowWord", 1);
    }

    private void ShowWord()
    {
        // The word prefab is laid on the banner at z -9.36 and shrinks from 3x to 1x over 1 s;
        // MoveWordsBack follows 2 s later.
        _skillWord = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UI/SkillWords/" + _targetName)) as GameObject;
        _skillWord.transform.localScale = new Vector3(3, 3, 1);
        _skillWord.transform.position = new Vector3(_skillWordsBackground.transform.position.x,
                                                    _skillWordsBackground.transform.position.y,
                                                    -9.36f);

        iTween.ScaleTo(_skillWord, iTween.Hash(new object[]
                                         {
                                             "scale",new Vector3(1f, 1f, this._skillWord.transform.localScale.z), 
                                             "time" , 1
                                         }));

        Invoke("MoveWordsBack", 2);
    }

    private void StatusBar()
    {
        string direction = SKS_Engine.GetComponent<l_SKS_Engine>().Direction;

        // Shrinks the card to 0.2 and parks it at y 32, x -85 on the left or 85 on the right,
        // replacing that side's previous card.
        iTween.ScaleTo(_targetCard, iTween.Hash(new object[]
                {
                    "scale",new Vector3(0.2f, 0.2f, this._targetCard.transform.localScale.z), 
                    "time" , 1
                }));

        // 选中卡片在左边
        if (direction == "left")
        {
            if (___leftTargetCard != null)
            {
                UnityEngine.Object.Destroy(___leftTargetCard);
            }

            ___leftTargetCard = _targetCard;

            iTween.MoveTo(_targetCard, iTween.Hash(new object[] 
                                             {
                                                 "position",new Vector3(-85f, 32, _targetCard.transform.position.z), 
                                                 "time" , 1f
                                             }));
        }
        else
        {
            if (__rightTargetCard != null)
            {
                UnityEngine.Object.Destroy(__rightTargetCard);
            }

            __rightTargetCard = _targetCard;

            iTween.MoveTo(_targetCard, iTween.Hash(new object[] 
                                             {
                                                 "position",new Vector3(85f, 32f, _targetCard.transform.position.z), 
                                                 "time" , 1f
                                             }));
        }

        // Zero delay, so cleanup starts while the card is still travelling.
        Invoke("CardVisible", 0);
    }

    private void MoveWordsBack()
    {
        string direction = SKS_Engine.GetComponent<l_SKS_Engine>().Direction;

        // Applies the pick to the war insect on the current Direction side.
        GameObject.Find("Camera").GetComponent<ControlEngine>().GetWarInsect(direction).GetComponent<WarInsectControl>().WarInsectSkillEngine.Wst = (WST)Enum.Parse(typeof(WST), _targetName);

        // Word and banner slide back to x -600 or 600 over 2 s, and StatusBar runs 1 s in.
        if (direction == "left")
        {
            iTween.MoveTo(_skillWord, iTween.Hash(new object[] 
                                             {
                                                 "position",new Vector3(-600f, _skillWordsBackground.transform.position.y, _skillWord.transform.position.z), 
                                                 "time" , 2f
                                             }));

            iTween.MoveTo(_skillWordsBackground, iTween.Hash(new object[] 
                                             {
                                                 "position",new Vector3(-600f, _skillWordsBackground.transform.position.y, _skillWordsBackground.transform.position.z), 
                                                 "time" , 2f
                                             }));
        }
        else
        {
            iTween.MoveTo(_skillWord, iTween.Hash(new object[] 
                                             {
                                                 "position",new Vector3(600f, _skillWordsBackground.transform.position.y, _skillWord.transform.position.z), 
                                                 "time" , 2f
                                             }));

            iTween.MoveTo(_skillWordsBackground, iTween.Hash(new object[] 
                                             {
                                                 "position",new Vector3(600f, _skillWordsBackground.transform.position.y, _skillWordsBackground.transform.position.z), 
                                                 "time" , 2f
                                             }));
        }

        Invoke("StatusBar", 1);
    }

    private void CardVisible()
    {
        // Word and banner are removed one second into their two-second exit.
        UnityEngine.Object.Destroy(_skillWord);
        UnityEngine.Object.Destroy(_skillWordsBackground);

        if (SKS_Engine.GetComponent<l_SKS_Engine>().Direction == "left")
        {
            iTween.MoveTo(gameObject, iTween.Hash(new object[] 
                                             {
                                                 "position",new Vector3(-180f, gameObject.transform.position.y, gameObject.transform.position.z), 
                                                 "time" , 2
                                             }));
        }
        else
        {
            iTween.MoveTo(gameObject, iTween.Hash(new object[] 
                                             {
                                                 "position",new Vector3(180f, gameObject.transform.position.y, gameObject.transform.position.z), 
                                                 "time" , 2
                                             }));
        }

        // Pops this card from the queue and frees the lock for the next queued card.
        SKS_Engine.GetComponent<l_SKS_Engine>().SelectSkillQueue.RemoveAt(0);
        l_SKS_Engine.IsLocked = false;
    }

}
