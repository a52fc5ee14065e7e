/*
 * Shows a clickable province map. At wake-up it loads the province and gray-name textures. On each
 * click after a five-second delay, it raycasts under the pointer, samples each hit province's
 * texture alpha at that point and picks the most opaque one. That province is zoomed to and
 * centred by tweening MapGroup, its name is highlighted, and a ranking request is started through
 * DBCenterHandler. Update then polls the request by its key; once it is done, Update stores the
 * ranking on the local player, shows it and hides the loading indicator.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class MapController : MonoBehaviour
{
    public Camera cam;

    public List<SimpleSprite> Province;
    public GameObject ProvinceName;
    public PackedSprite Drag;
    public SimpleSprite LocationName;
    public GameObject MapGroup;

    public SpriteText F_From;
    public SpriteText F_Rngking;

    /// <summary>
    /// One sampled hit: the province's object name and the alpha of its texture under the pointer.
    /// </summary>
    private struct ProvinceInfo
    {
        public string name;
        public float alpah;
    }

    /// <summary>
    /// Target position for the MapGroup move tween, worked out in AllAreaDetection.
    /// </summary>
    private Vector3 positon;
    /// <summary>
    /// True while a ranking request is pending. It blocks new requests and makes Update poll until
    /// the result arrives.
    /// </summary>
    private bool is_update_prank = false;
    private float MapZ;
    /// <summary>
    /// Static, so every MapController instance shares this running total.
    /// </summary>
    public static float timeSpace;
    /// <summary>
    /// Zoom level shared as a static: each step adds 0.5 to MapGroup's scale and 50% to the
    /// province sizes used in hit maths.
    /// </summary>
    public static int DragCount = 0;


    void Awake()
    {
        AddTexture();
    }
    
	// Use this for initialization
	void Start ()
    {
        SetAllProvinceNameGray();
        SetProvinceName("GuangDong");
        InsectsWarDataInterface.ProvinceCode = "GD";
        F_Rngking.Text = GameInfo.localPlayer.ProvinceRanking.ToString();
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(is_update_prank)
        {
            // Uses the same key that AllAreaDetection starts the request with. Until the request
            // exists and is done, nothing changes and the loading indicator stays on.
            if (DBCenterHandler.Home.JwwwRequests.ContainsKey("request_province_rank_active"))
            {
                if (DBCenterHandler.Home.JwwwRequests["request_province_rank_active"].isDone)
                {
                    GameInfo.localPlayer.ProvinceRanking = DBCenterHandler.Home.GetProvinceRankingData("request_province_rank_active");
                    print("province rank:" + GameInfo.localPlayer.ProvinceRanking);
                    F_Rngking.Text = GameInfo.localPlayer.ProvinceRanking.ToString();
                    is_update_prank = false;
                    GameObject.Find("Camera").GetComponent<ControlEngine>().ShowLoading(false, string.Empty);
                }
            }
        }
    }

    void OnGUI()
    {
        // OnGUI can run several times per frame, once per GUI event, so this total gains
        // Time.deltaTime on every call.
        timeSpace += Time.deltaTime;
        if (timeSpace < 5)
            return;
        // Clicks are ignored while the find UI or the battle map is open, or while a connection is
        // in progress.
        if (!OOUIControl.TurnOnFindUI && !OOUIControl.TurnOnBattleMap && !OOUIControl.IsBeingConnected)
        {
            AllAreaDetection();
        }
    }

    /// <summary>
    /// 地图检测
    /// </summary>
    void AllAreaDetection()
    {
        Ray mouseray = cam.ScreenPointToRay(Input.mousePosition);
        if (Event.current.type == EventType.MouseDown || Input.touchCount > 0)
        {
            Vector3 MousePosition = cam.ScreenToWorldPoint(Input.mousePosition);
            // Casts from the pointer's world point along this object's forward axis for 100 units,
            // collecting every collider rather than only the nearest.
            RaycastHit[] hits = Physics.RaycastAll(MousePosition, transform.forward, 100.0f);

            List<ProvinceInfo> provinceinfoList_temp = new List<ProvinceInfo>();

            List<GameObject> colliders = new List<GameObject>();

            for (int i = 0; i < hits.Length; i++)
            {
                RaycastHit hit = hits[i];
                // Hits whose object has no parent are skipped rather than ending detection.
                if (hit.collider.gameObject == null || hit.collider.gameObject.transform.parent == null || hit.collider.gameObject.transform.parent.name == null)
                {
                    continue;
                }

                // Any hit whose parent is not named Province ends detection for this event and
                // discards the provinces already sampled.
                if (hit.collider.gameObject.transform.parent.name != "Province")
                {
                    return;
                }
                if (hit.collider.gameObject.transform.parent.name == "Province")
                {
                    if (Input.GetMouseButtonDown(0) || Input.touchCount > 0)
                    {
                        string pName = hit.collider.gameObject.name;

                        Vector3 position = GameObject.Find(pName).transform.position;

                        // The object is found again by the collider's name, so province names must
                        // be unique in the scene. GetPixel on the Texture2D needs a readable
                        // texture.
                        Texture2D texture2D = (Texture2D)GameObject.Find(pName).transform.renderer.material.GetTexture("_MainTex");
                        float position_x = position.x, position_y = position.y;
                        float width = 0f, height = 0f;
                        int j = -1;
                        for (int k = 0; k < Province.Count; k++)
                        {
                            if (Province[k].name == pName)
                            {
                                j = k;
                                // The last Province sprite with this name supplies the size,
                                // scaled by 50% per zoom step. For example, DragCount 2 gives
                                // width × 2.
                                width = Province[k].width * (1f + DragCount * 0.5f);
                                height = Province[k].height * (1f + DragCount * 0.5f);
                            }
                        }
                        // Pixels per world unit. For example, a 256-pixel texture on a sprite
                        // shown 256 units wide gives rate_w 1.
                        float rate_w = (float)texture2D.width / width, rate_h = (float)texture2D.height / height;
                        int pos_x = 0, pos_y = 0;
                        // Turns the pointer's distance from the sprite's position into pixels.
                        // With the sprite at x 10 and a click at x 14, pos_x is 4 at rate 1; with
                        // the sprite at x −10 and a click at x −3, pos_x is (10 − 3) = 7.
                        if (MousePosition.x < 0)
                        {
                            pos_x = (int)((Mathf.Abs(position_x) - Mathf.Abs(MousePosition.x)) * rate_w);
                        }
                        else
                        {
                            pos_x = (int)(Mathf.Abs(position_x - MousePosition.x) * rate_w);
                        }
                        if (MousePosition.y < 0)
                        {
                            pos_y = (int)((Mathf.Abs(position_y) - Mathf.Abs(MousePosition.y)) * rate_h);
                        }
                        else
                        {
                            pos_y = (int)(Mathf.Abs(position_y - MousePosition.y) * rate_h);
                        }


                        // The alpha at this pixel tells whether the click is on the opaque part of
                        // an overlapping province sprite.
                        Color color = texture2D.GetPixel(pos_x, pos_y);
                        ProvinceInfo provinceinfo = new ProvinceInfo();
                        provinceinfo.name = hit.collider.gameObject.name;
                        provinceinfo.alpah = color.a;
                        provinceinfoList_temp.Add(provinceinfo);

                        colliders.Add(hit.collider.gameObject);
                    }
                }
            }

            // If every sampled alpha is 0, this stays 0 and the click selects nothing.
            float tempAlpha = 0.0f;


            for (int i = 0; i < provinceinfoList_temp.Count; i++)
            {
                // Only a strictly higher alpha re-aims the move, so on a tie the first province
                // keeps it. provinceinfoList_temp and colliders are filled together, so index i
                // names the same hit in both.
                if (provinceinfoList_temp[i].alpah > tempAlpha)
                {
                    tempAlpha = provinceinfoList_temp[i].alpah;
                    // Zooms in one step only while not zoomed yet. EnlargeMap raises DragCount to
                    // 1, so a later maximum in the same click does not zoom again but does use the
                    // larger size.
                    if (DragCount == 0)
                        EnlargeMap();
                    float width = 0f, height = 0f;
                    for (int j = 0; j < Province.Count; j++)
                    {
                        if (Province[j].name == colliders[i].transform.name)
                        {
                            width = Province[j].width * (1f + DragCount * 0.5f);
                            height = Province[j].height * (1f + DragCount * 0.5f);
                        }
                    }
                    Vector3 position = new Vector3(0f, 0f, 0f);
                    // Moves MapGroup so the province's scaled local position plus half its size
                    // lands at the origin. For example, local x 20, scale 1.5 and width 60 give
                    // −(30 + 30) = −60.
                    positon.x = position.x - (colliders[i].transform.localPosition.x * MapGroup.transform.localScale.x + width / 2.0f);
                    positon.y = position.y - (colliders[i].transform.localPosition.y * MapGroup.transform.localScale.y + height / 2.0f);

                    iTween.MoveTo(MapGroup, iTween.Hash("position", new Vector3(positon.x, positon.y, 0f), "time", 0.8f, "easetype", iTween.EaseType.linear));

                }
            }

            // Every entry equal to the maximum is handled. On a tie, the first starts the ranking
            // request and sets is_update_prank, and later ones only change the name, so the last
            // of them stays highlighted.
            if (tempAlpha > 0f)
            {
                for (int i = 0; i < provinceinfoList_temp.Count; i++)
                {
                    if (provinceinfoList_temp[i].alpah == tempAlpha)
                    {
                        string pName = provinceinfoList_temp[i].name;

                        // A pending request blocks a new one until Update sees it finish.
                        if (!is_update_prank && !string.IsNullOrEmpty(pName))
                        {
                            InsectsWarDataInterface.ProvinceCode = GetProvinceCode(pName);

                            print("pName:" + pName);
                            print("pCode:" + InsectsWarDataInterface.ProvinceCode);

                            GameInfo.Instance.StartCoroutine(DBCenterHandler.Home.RequestProvinceRanking("request_province_rank_active",
                                Convert.ToInt32(GameInfo.localPlayer.Id),
                                InsectsWarDataInterface.ProvinceCode));

                            is_update_prank = true;
                            GameObject.Find("Camera").GetComponent<ControlEngine>().ShowLoading(true, string.Empty);
                        }

                        SetProvinceName(provinceinfoList_temp[i].name);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Resets every name to gray, then loads "Name/N_" plus the name onto both the matching child
    /// and LocationName.
    /// </summary>
    void SetProvinceName(string name)
    {
        SetAllProvinceNameGray();

        Texture texture = Resources.Load("Name/N_" + name) as Texture;
        ProvinceName.transform.FindChild("N_" + name).transform.renderer.material.SetTexture("_MainTex", texture);

        LocationName.transform.renderer.material.SetTexture("_MainTex", texture);

        Vector3 MousePosition = cam.ScreenToWorldPoint(Input.mousePosition);


    }

    /// <summary>
    /// Looks at each child name's second character; children whose second character is G are left
    /// alone. For example, child N_GuangDong gets "GrayName/GN_GuangDong". Child names need at
    /// least two characters, or Substring throws.
    /// </summary>
    void SetAllProvinceNameGray()
    {
        for (int i = 0; i < ProvinceName.transform.GetChildCount(); i++)
        {
            string name = ProvinceName.transform.GetChild(i).name;
            string tempName = name.Substring(1, 1);
            if (tempName != "G")
            {
                Texture texture = Resources.Load("GrayName/G" + name) as Texture;
                ProvinceName.transform.GetChild(i).transform.renderer.material.SetTexture("_MainTex", texture);
            }
        }
    }

    /// <summary>
    /// Steps back one zoom level: DragCount drops by one, the slider moves 9.25 down and the scale
    /// shrinks by 0.5. Once DragCount reaches 0, the map returns to the centre at depth MapZ.
    /// </summary>
    void NarrowMap()
    {
        if (DragCount > 0 || MapGroup.transform.localScale.x > 1f)
        {
            DragCount--;
            Vector3 pos = Drag.transform.localPosition;
            Drag.transform.localPosition = new Vector3(-136f, pos.y - 9.25f, -4f);
            MapGroup.transform.localScale -= new Vector3(0.5f, 0.5f, 0f);
        }
        if (DragCount == 0)
        {
            MapGroup.transform.localPosition = new Vector3(0f, 0f, MapZ);
        }
    }

    /// <summary>
    /// Steps in while DragCount is under 4 or the scale is under 3. The slider rises 9.25 per step,
    /// and the group keeps its world x and y with depth MapZ.
    /// </summary>
    void EnlargeMap()
    {
        if (DragCount < 4 || MapGroup.transform.localScale.x < 3f)
        {
            DragCount++;
            Vector3 pos = Drag.transform.localPosition;
            Drag.transform.localPosition = new Vector3(-136f, pos.y + 9.25f, -4f);
            MapGroup.transform.localScale += new Vector3(0.5f, 0.5f, 0f);
            MapGroup.transform.localPosition = new Vector3(MapGroup.transform.position.x,MapGroup.transform.position.y,MapZ);
        }
    }

    /// <summary>
    /// Unloads every texture that AddTexture recorded, then empties the shared list.
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < GameInfo.MapOATextures.Count; i++)
        {
            Resources.UnloadAsset(GameInfo.MapOATextures[i]);
        }
        GameInfo.MapOATextures.Clear();
    }

    /// <summary>
    /// Loads each province texture by its sprite name and a gray texture for each name child. Every
    /// loaded texture is recorded in GameInfo.MapOATextures so Clear can unload it.
    /// </summary>
    public void AddTexture()
    {
        for (int i = 0; i < Province.Count; i++)
        {
            Texture texture = Resources.Load("Province/" + Province[i].name) as Texture;
            Province[i].transform.renderer.material.mainTexture = texture;
            GameInfo.MapOATextures.Add(texture);


        }
        for (int i = 0; i < ProvinceName.transform.GetChildCount(); i++)
        {
            Texture texture = Resources.Load("GrayName/GN_" + ProvinceName.transform.GetChild(i).name) as Texture;
            ProvinceName.transform.GetChild(i).transform.renderer.material.mainTexture = texture;
            GameInfo.MapOATextures.Add(texture);
        }
    }


    /// <summary>
    /// Start reapplies the gray names, the GuangDong highlight, "GD" and the cached ranking.
    /// Position, scale, DragCount and the slider reset as well.
    /// </summary>
    public void ReSet()
    {
        Start();
        InsectsWarDataInterface.ProvinceCode = "GD";
        MapGroup.transform.localPosition = new Vector3(0f, 0f, 0f);
        MapGroup.transform.localScale = new Vector3(1f, 1f, MapGroup.transform.localScale.z); ;
        Vector3 dragPos = Drag.transform.localPosition;
        // Must run before DragCount is zeroed, since it lowers the slider by one 9.25 step per
        // zoom level; DragCount 2 moves it 18.5 down.
        Drag.transform.localPosition = new Vector3(-136f, dragPos.y - DragCount * 9.25f, -4f);
        DragCount = 0;

    }

    public void SetRankingInfo(int ranking, string from)
    {
        F_From.Text = from;
        F_Rngking.Text = ranking.ToString();
    }


    /// <summary>
    /// Reverse lookup in ProvinceDict, whose values are names and keys are codes. It returns the
    /// first matching key, or "GD" when no name matches.
    /// </summary>
    public string GetProvinceCode(string name)
    {
        string provinceCode = "GD";
        foreach (KeyValuePair<string, string> item in GameInfo.ProvinceDict)
        {
            if (item.Value.Equals(name))
            {
                provinceCode = item.Key;
                break;
            }
        }

        return provinceCode;
    }
}
