/*
 * Runs one sliceable star through its life as a state machine checked each frame in Update. Other
 * code sets State to Start. The launch then adds a rigidbody if needed, picks a weighted direction
 * from a System.Random with a fresh seed, applies one push of force, sizes the star, picks a spin
 * axis and switches to Move. Sliced and SlicedBomb hide the star and spawn a splat or bomb effect.
 * Sliced state then waits for the splat to be gone and calls Disappear, which, like falling below
 * y -142, leads to ToStop removing the rigidbody and setting Over. Carnage mode and the current
 * secret ability change force and size.
 */
using UnityEngine;
using System.Security.Cryptography;
using System;

public class StarControl : MonoBehaviour {

    /// <summary>
    /// Any value other than exactly "left" selects the right-leaning weights in the non-Carnage
    /// launch; Carnage mode ignores it.
    /// </summary>
    public string direction = "left";
    private DateTime start_datetime = System.DateTime.Now;
    /// <summary>
    /// Set per launch direction as Next(lo,hi) times a double rounded to two places, then raised by
    /// one after the switch; e.g. 7 × 0.42 = 2.94, stored as 3.94.
    /// </summary>
    private float move_second_time;

    private int sclice_count = 1;

    /// <summary>
    /// Read every frame by Update; the public State setter is how other code starts a launch, by
    /// assigning Start.
    /// </summary>
    private StarState _state;
    public StarState State
    {
        get { return _state; }
        set { _state = value; }
    }

    

    /// <summary>
    /// Splat effect created by Sliced; while the star is in Sliced state, Update treats this
    /// reference being null (never set, or destroyed when its animation ends) as the signal to
    /// finish.
    /// </summary>
    private GameObject StarSquib;
    private GameObject BombSquib;

    public enum StarState
    {
        Stop,
        Start,
        Move,
        Sliced,
        Disappear,
        Over,
    }

	/// <summary>
	/// Multiplies every launch's upward force, turning a base of 6500–7999 into about 7020–8639
	/// before _rate.
	/// </summary>
	private float up_coefficient = 1.08f;
    /// <summary>
    /// Scales both force axes of every launch; Start raises it to 1.3 in Carnage mode.
    /// </summary>
    private float _rate = 1;
    /// <summary>
    /// Applied to the upward force only while SAE01 is the current secret ability, giving lower
    /// arcs.
    /// </summary>
    private float _power = 0.65f;

    /// <summary>
    /// Forward or back, chosen 50/50 at launch; the Move state spins the star around it.
    /// </summary>
    private Vector3 rotate_around_axis;
    public StarType Type;
    /// <summary>
    /// Builds an int from four cryptographic random bytes, so it can be negative, which
    /// System.Random accepts; each launch gets its own seed instead of the default clock-based one,
    /// so stars launched in the same tick don't draw identical numbers.
    /// </summary>
    public static int GetRandomSeed()
    {
        byte[] bytes = new byte[4];
        RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
        rng.GetBytes(bytes);
        return BitConverter.ToInt32(bytes, 0);
    }

	void Start () {
        // Keeps the star at rest until the Start state pushes it.
        rigidbody.Sleep();
        if (ControlEngine.Mode == InsectsWarMode.Carnage)
        {
            // Runs once per component, so in Carnage both axes of every launch force are 30%
            // stronger, e.g. a base x of -3000 becomes -3900.
            _rate *= 1.3f;
        }
	}

    public int ScliceCount
    {
        get { return sclice_count; }
        set { sclice_count = value; }
    }

    private Vector3 fource;
    private int fource_offset = 0;

    private float _slice_time = 0f;

	// Update is called once per frame
	void Update () {
        switch (_state)
        {
            case StarState.Stop:
                break;
            case StarState.Start:
                // ToStop destroys the rigidbody, so a star launched again after ending needs a new
                // one here before AddForce.
                if (this.rigidbody == null)
                {
                    this.gameObject.AddComponent<Rigidbody>();
                    this.rigidbody.useGravity = true;
                }
                System.Random rand = new System.Random(GetRandomSeed());



                int move_direction = 0;
                //carnage
                if (ControlEngine.Mode == InsectsWarMode.Carnage)
                {
                    // Carnage picks each side with even odds: 0 at 25%, 3 at 15%, 5 at 10%, and 1,
                    // 2, 4 at the same rates.
                    if (rand.Next(0, 100) < 50)
                    {
                        int dice01 = rand.Next(0, 100);
                        if (dice01 < 50)
                        {
                            move_direction = 0;
                        }
                        else if (dice01 >= 50 && dice01 < 80)
                        {
                            move_direction = 3;
                        }
                        else if (dice01 >= 80 && dice01 < 100)
                        {
                            move_direction = 5;
                        }
                    }
                    else
                    {
                        int dice01 = rand.Next(0, 100);
                        if (dice01 < 50)
                        {
                            move_direction = 1;
                        }
                        else if (dice01 >= 50 && dice01 < 80)
                        {
                            move_direction = 2;
                        }
                        else if (dice01 >= 80 && dice01 < 100)
                        {
                            move_direction = 4;
                        }
                    }
                }
                else
                {
                    // Non-left weights: the 80% branch split 70/20/10 gives 1 at 56%, 3 at 16%, 5
                    // at 8%; the rest gives 4 at 14%, 2 at 4%, 0 at 2%.
                    if (direction != "left")
                    {
                        if (rand.Next(0, 100) < 80)
                        {
                            int dice01 = rand.Next(0, 100);
                            if (dice01 < 70)
                            {
                                move_direction = 1;
                            }
                            else if (dice01 >= 70 && dice01 < 90)
                            {
                                move_direction = 3;
                            }
                            else if (dice01 >= 90 && dice01 < 100)
                            {
                                move_direction = 5;
                            }
                        }
                        else
                        {
                            int dice01 = rand.Next(0, 100);
                            if (dice01 < 70)
                            {
                                move_direction = 4;
                            }
                            else if (dice01 >= 70 && dice01 < 90)
                            {
                                move_direction = 2;
                            }
                            else if (dice01 >= 90 && dice01 < 100)
                            {
                                move_direction = 0;
                            }
                        }
                    }
                    else
                    {
                        // Left weights: the 75% branch gives 0 at 52.5%, 2 at 15%, 4 at 7.5%; the
                        // rest gives 5 at 17.5%, 3 at 5%, 1 at 2.5%.
                        if (rand.Next(0, 100) < 75)
                        {
                            int dice01 = rand.Next(0, 100);
                            if (dice01 < 70)
                            {
                                move_direction = 0;
                            }
                            else if (dice01 >= 70 && dice01 < 90)
                            {
                                move_direction = 2;
                            }
                            else if (dice01 >= 90 && dice01 < 100)
                            {
                                move_direction = 4;
                            }
                        }
                        else
                        {
                            int dice01 = rand.Next(0, 100);
                            if (dice01 < 70)
                            {
                                move_direction = 5;
                            }
                            else if (dice01 >= 70 && dice01 < 90)
                            {
                                move_direction = 3;
                            }
                            else if (dice01 >= 90 && dice01 < 100)
                            {
                                move_direction = 1;
                            }
                        }
                    }
                }
                // Each case draws x from its own range and y from 6500–7999 times up_coefficient
                // and _rate; Next's upper bound is exclusive, and z stays 0.2 unscaled.
                switch (move_direction)
                {
                    case 0:
                        //left
                        move_second_time = (float)(rand.Next(5, 10) * Math.Round(rand.NextDouble(), 2));
                        // x runs from -3500 to -2501 before _rate; e.g. a draw of 1000 gives
                        // -3000.
                        fource = new Vector3((-2000 - rand.Next(500, 1500)) * _rate, (6000 + rand.Next(500, 2000)) * up_coefficient * _rate, 0.2f);
                        if (StarSliceEngine.CurrentSecretAbility == SecretAbility.SecretAbilityType.SAE01)
                        {
                            // Only y is reduced, so SAE01 flattens the arc without changing
                            // sideways push.
                            fource = new Vector3(fource.x, fource.y * _power, 0.2f);
                        }
                        rigidbody.AddForce(fource);
                        break;
                    case 1:
                        //right
                        move_second_time = (float)(rand.Next(5, 10) * Math.Round(rand.NextDouble(), 2));
                        fource = new Vector3((2000 + rand.Next(500, 1500)) * _rate, (6000 + rand.Next(500, 2000)) * up_coefficient * _rate, 0.2f);
                        if (StarSliceEngine.CurrentSecretAbility == SecretAbility.SecretAbilityType.SAE01)
                        {
                            fource = new Vector3(fource.x, fource.y * _power, 0.2f);
                        }
                        rigidbody.AddForce(fource);
                        break;
                    case 2:
                        //centre-left
                        move_second_time = (float)(rand.Next(4, 8) * Math.Round(rand.NextDouble(), 2));
                        // x runs from -1399 to -401, a gentler push to the left.
                        fource = new Vector3((100 - rand.Next(500, 1500)) * _rate, (6000 + rand.Next(500, 2000)) * up_coefficient * _rate, 0.2f);
                        if (StarSliceEngine.CurrentSecretAbility == SecretAbility.SecretAbilityType.SAE01)
                        {
                            fource = new Vector3(fource.x, fource.y * _power, 0.2f);
                        }
                        rigidbody.AddForce(fource);
                        break;
                    case 3:
                        //centre-right
                        move_second_time = (float)(rand.Next(4, 8) * Math.Round(rand.NextDouble(), 2));
                        // x runs from 601 to 1599, the mirror of case 2.
                        fource = new Vector3((100 + rand.Next(500, 1500)) * _rate, (6000 + rand.Next(500, 2000)) * up_coefficient * _rate, 0.2f);
                        if (StarSliceEngine.CurrentSecretAbility == SecretAbility.SecretAbilityType.SAE01)
                        {
                            fource = new Vector3(fource.x, fource.y * _power, 0.2f);
                        }
                        rigidbody.AddForce(fource);
                        break;
                    case 4:
                        //center
                        move_second_time = (float)(rand.Next(3, 6) * Math.Round(rand.NextDouble(), 2));
                        // x runs from -449 to 50, close to straight up.
                        fource = new Vector3((50 - rand.Next(0, 500)) * _rate, (6000 + rand.Next(500, 2000)) * up_coefficient * _rate, 0.2f);
                        if (StarSliceEngine.CurrentSecretAbility == SecretAbility.SecretAbilityType.SAE01)
                        {
                            fource = new Vector3(fource.x, fource.y * _power, 0.2f);
                        }
                        rigidbody.AddForce(fource);
                        break;
                    case 5:
                        //center
                        move_second_time = (float)(rand.Next(3, 6) * Math.Round(rand.NextDouble(), 2));
                        // x runs from 50 to 549.
                        fource = new Vector3((50 + rand.Next(0, 500)) * _rate, (6000 + rand.Next(500, 2000)) * up_coefficient * _rate, 0.2f);
                        if (StarSliceEngine.CurrentSecretAbility == SecretAbility.SecretAbilityType.SAE01)
                        {
                            fource = new Vector3(fource.x, fource.y * _power, 0.2f);
                        }
                        rigidbody.AddForce(fource);
                        break;
                }

                // Restores full opacity, since Sliced fades the star to zero and a star can be
                // launched again.
                iTween.FadeTo(this.gameObject, 1, 0);
                // Resets the base scale before the random factor, so repeated launches don't
                // shrink the star further each time.
                this.gameObject.transform.localScale = new Vector3(1.3f, 1.3f, 1f);
                start_datetime = System.DateTime.Now;
                _state = StarState.Move;
                move_second_time = move_second_time + 1;

                // 0.39 plus a two-place draw is clamped at 0.58, so any draw of 0.19 or more gives
                // 0.58; e.g. 0.10 gives 0.49 and a width of 1.3 × 0.49 = 0.637.
                double random_scale = 0.39f + Math.Round(rand.NextDouble(), 2);
                if (random_scale >= 0.58f)
                {
                    random_scale = 0.58;
                }

                Vector3 current3 = this.gameObject.transform.localScale;
                this.gameObject.transform.localScale = new Vector3((float)(current3.x * random_scale), (float)(current3.y * random_scale), current3.z);
                float half_scale = 0.5f;
                // Half of the randomized x and y, with z left as is.
                Vector3 halft_current3 = new Vector3(this.gameObject.transform.localScale.x*  half_scale, this.gameObject.transform.localScale.y * half_scale, this.gameObject.transform.localScale.z);
                // Under SAE02 to SAE05, every star except the type that case names is halved, e.g.
                // 0.754 wide becomes 0.377; other abilities leave the size alone.
                switch (StarSliceEngine.CurrentSecretAbility)
                {
                    case SecretAbility.SecretAbilityType.SAE02:
                        if(Type != StarType.BlueStar)
                        {
                            this.gameObject.transform.localScale = halft_current3;
                        }
                        break;
                    case SecretAbility.SecretAbilityType.SAE03:
                        if (Type != StarType.RedStar)
                        {
                            this.gameObject.transform.localScale = halft_current3;
                        }
                        break;
                    case SecretAbility.SecretAbilityType.SAE04:
                        if (Type != StarType.GreenStar )
                        {
                            this.gameObject.transform.localScale = halft_current3;
                        }
                        break;
                    case SecretAbility.SecretAbilityType.SAE05:
                        if (Type != StarType.PurpleStar)
                        {
                            this.gameObject.transform.localScale = halft_current3;
                        }
                        break;
                    default:
                        break;
                }

                rotate_around_axis = rand.Next(0, 100) < 50 ? Vector3.forward : Vector3.back;
                break;
            case StarState.Move:
                // Spins 90 degrees per second in place, scaled by deltaTime; the rigidbody alone
                // moves the star.
                this.gameObject.transform.RotateAround(this.gameObject.transform.position, rotate_around_axis, 90 * Time.deltaTime);
               
                break;
            case StarState.Sliced:
                // Unity's overloaded null check is true once the splat is destroyed. SlicedBomb
                // never assigns StarSquib, so after a bomb slice this passes on the next frame
                // unless an earlier splat is still alive.
                if (this.StarSquib == null)
                {
                    Disappear();
                }
                break;
            case StarState.Disappear:
                break;
            case StarState.Over:
                break;
            default:
                break;
        }

        // Checked every frame in every state, so a star that falls below -142 ends even if it was
        // never sliced; a star already Over still goes through ToStop again each frame down there.
        if (this.gameObject.transform.position.y < -142)
        {
            Disappear();
        }
	}

    private void Disappear()
    {
        ToStop();
    }

    /// <summary>
    /// Called when a normal star is cut; the state changes first, so Update starts waiting on the
    /// splat.
    /// </summary>
    public void Sliced()
    {
        _state = StarState.Sliced;
        StarSquib = Instantiate(Resources.Load("Prefabs/Slice/StarSquib")) as GameObject;
        
        // Uses the star's x and y but keeps the prefab's own z depth.
        StarSquib.transform.position = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, StarSquib.transform.position.z);
        
        var ori_scale = this.gameObject.transform.localScale;
        // The splat is half the star's current size, e.g. a star 0.754 wide gives 0.377.
        float star_width = (ori_scale.x / 1) * 0.5f;
        float star_height = (ori_scale.y / 1) * 0.5f;
        StarSquib.transform.localScale = new Vector3(star_width, star_height, StarSquib.transform.localScale.z);

        ((PackedSprite)StarSquib.GetComponent<PackedSprite>()).animations[0].framerate = 9f;
        ((PackedSprite)StarSquib.GetComponent<PackedSprite>()).animations[0].loopReverse = false;
        ((PackedSprite)StarSquib.GetComponent<PackedSprite>()).animations[0].loopCycles = 0;
        ((PackedSprite)StarSquib.GetComponent<PackedSprite>()).DoAnim(0);

        ((PackedSprite)StarSquib.GetComponent<PackedSprite>()).animations[0].onAnimEnd = UVAnimation.ANIM_END_ACTION.Destroy;
        // Hides the star at once; it keeps its physics until Disappear runs.
        iTween.FadeTo(this.gameObject, 0, 0);

        System.Random rand = new System.Random(GetRandomSeed());
        // Next(0,4) picks one of four clips, suffixed 0 to 3.
        Sound.Instance.PlayOneShot("Sounds/StarSlice/splatter" + rand.Next(0, 4));
        
    }
    
    /// <summary>
    /// Bomb version of Sliced: spawns the bomb effect, plays and fades its children, hides the star
    /// and schedules ClearBomb one second later.
    /// </summary>
    public void SlicedBomb()
    {
        print("SlicedBomb");
        _state = StarState.Sliced;
        BombSquib = Instantiate(Resources.Load("Prefabs/Slice/BombEffect")) as GameObject;
        BombSquib.transform.position = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, BombSquib.transform.position.z);
        
        BombSquib.transform.localScale = new Vector3(BombSquib.transform.localScale.x, BombSquib.transform.localScale.y, BombSquib.transform.localScale.z);

        GameObject hc = BombSquib.transform.Find("BZ").gameObject;
        GameObject huo = BombSquib.transform.Find("YW").gameObject;
        GameObject dt = BombSquib.transform.Find("BD").gameObject;
        GameObject bg = BombSquib.transform.Find("HD").gameObject;


        iTween.FadeTo(dt, 60, 0f);

        ((PackedSprite)hc.GetComponent<PackedSprite>()).DoAnim(0);
        ((PackedSprite)hc.GetComponent<PackedSprite>()).animations[0].onAnimEnd = UVAnimation.ANIM_END_ACTION.Destroy;

        ((PackedSprite)huo.GetComponent<PackedSprite>()).DoAnim(0);
        ((PackedSprite)huo.GetComponent<PackedSprite>()).animations[0].onAnimEnd = UVAnimation.ANIM_END_ACTION.Destroy;

        iTween.FadeTo(dt, 0f, 0.8f);

        iTween.FadeTo(bg, 0f, 1f);

        iTween.FadeTo(this.gameObject, 0, 0);

        // Called by name, so renaming ClearBomb breaks this cleanup without a compile error.
        Invoke("ClearBomb", 1f);
    }

    private void ClearBomb()
    {
        print("ClearBomb");
        // Lets the cleanup pass if the effect is already gone.
        if(BombSquib != null)
        {
            Destroy(BombSquib);
        }
    }

    /// <summary>
    /// Shared end step: removes any splat, removes physics so the star stops falling, and sets
    /// Over, where Update does nothing but the height check.
    /// </summary>
    private void ToStop()
    {
        if (StarSquib != null)
        {
            Destroy(StarSquib);
        }

        Destroy(rigidbody);

        _state = StarState.Over;
        
    }
  
    /// <summary>
    /// Only a collider named exactly Floor puts the body to sleep; the state is left unchanged.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "Floor")
        {
            Sleep();
            Debug.Log("Floor");
        }
    }

    public void Sleep()
    {
        rigidbody.Sleep();
    }

}
