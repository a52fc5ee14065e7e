/*
 * Scrolls a material's texture vertically in step with a tweened marker: Run computes a target
 * offset and, one second later, CS tweens the marker along x and sets state A. Update then calls
 * Flop each frame, mapping marker progress onto the offset until the target, then switches to R
 * and, after 0.8 seconds, to C.
 */
using UnityEngine;

public class BurstFlop : MonoBehaviour {

    public enum RunState { A, B, R,C }
    
    private RunState _state = RunState.B;
    public RunState State{
        get{return _state;}
    }
	Material material;
	public GameObject MoveMark;
	public  float MoveMarkDistance = 300f;
	public  float MoveMarkTime = 2.0f;
	public  float FlopCount = 9.0f;
    public  float FlopTargetCount = 8f;
    private float target;
	public iTween.EaseType MoveMarkEaseType = iTween.EaseType.easeOutQuart;
	
	void Start()
    {
	}
	
	public void Run(){
		material=this.renderer.material;
		// With FlopCount 9 and FlopTargetCount 8, A is 0.1111, target 0.9999, times 10 gives
		// 9.999, plus 0.1111 times 7 gives 10.7766.
		var A = (float)System.Math.Round(1.0f / FlopCount,4);
		target = A * FlopCount;
        target *= 10f;
        target += A * FlopTargetCountFluctuate();
		Invoke ("CS", 1);
	}
	//返回期望值，用于浮点计算误差问题
	private float FlopTargetCountFluctuate(){
        if (FlopTargetCount == 0)
            return FlopCount - 1f;
        else
            return FlopTargetCount - 1f;
    }
    float _gameTime;

	void CS(){
		_state = RunState.A;
		MoveMark.transform.position=new Vector3(0f,0f,0f);
		iTween.MoveTo(MoveMark,iTween.Hash("position", new Vector3(MoveMarkDistance, 0, 0), "time", MoveMarkTime,"easetype", MoveMarkEaseType));

	}
	
	// Update is called once per frame
	void Update ()
    {

        switch (_state)
        {
            case RunState.A: Flop(); break;
            case RunState.B: break;
            case RunState.R: _gameTime += Time.deltaTime;
                if (_gameTime >= 0.8f)
                {
                    _state = BurstFlop.RunState.C;
                }
                break;
            
        }
	}
	
	void Flop(){
        var FoldX = MoveMark.transform.position.x / MoveMarkDistance;
        var FoldX1 = FoldX * target;
        // True only once the marker's x reaches MoveMarkDistance, so the last frame pins the
        // offset exactly to target.
        if (FoldX1 >= target)
        {
            _state = RunState.R;
            material.mainTextureOffset = new Vector2(0, target);
        }
        else
            material.mainTextureOffset = new Vector2(0, FoldX1);

	}
}
