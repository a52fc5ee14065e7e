/*
 * Plain data holders pair a vertex or a line object with a DateTime, and a star object with flags.
 * SupperCritHandle spawns two effect prefabs at a given object's position and then removes its own
 * GameObject.
 */
using System;
using System.Collections.Generic;

public class VertexTime
{
    public UnityEngine.Vector3 Vertex { set; get; }

    public DateTime Time { set; get; }
}

public class LineTime
{
    public UnityEngine.GameObject Line { set; get; }
    public System.DateTime Time { set; get; }
    public List<UnityEngine.GameObject> SliceStarObjects { set; get; }

    public List<VertexTime> CurrentMouseVertexs { set; get; }
}

public class Star
{
    public UnityEngine.GameObject StarObject { set; get; }
    public bool Used { set; get; }

    public StarType Type { set; get; }

    public bool Added { set; get; }
}

public class SupperCritHandle : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Set only by DestroySupperCritBullet; switches Update into fading mode.
    /// </summary>
    private bool isDestroy = false;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Once isDestroy is set, each frame calls iTween.FadeUpdate toward alpha 0 with a time of
        // 0.
        if (isDestroy)
        {
            iTween.FadeUpdate(this.gameObject, 0, 0);
        }
    }

    private void DestroySupperCritBullet(UnityEngine.GameObject obj)
    {
        isDestroy = true;

        // Both effects are placed at the passed object's position, not at this object's position.
        var effect1 = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/UI/NewSkillEffects/SupperCrit/SupperCrit2")) as UnityEngine.GameObject;
        effect1.transform.position = obj.transform.position;

        var effect2 = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/UI/NewSkillEffects/SupperCrit/SupperCrit3")) as UnityEngine.GameObject;
        effect2.transform.position = obj.transform.position;


        UnityEngine.Object.Destroy(this.gameObject);

    }
}
