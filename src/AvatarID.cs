/*
 * Loads the texture "Avatar/Avatar" plus AvatarId from Resources onto the Avatar sprite at start.
 * Select reports that AvatarId to the PersonalSettingsUIController component on the linked object.
 */
using UnityEngine;

public class AvatarID : MonoBehaviour {
    public int AvatarId;
    public SimpleSprite Avatar;
 
    public GameObject PersonalSettingsUIController;
    private Texture TextureTex;
    void Start()
    {
        TextureTex = (Texture)Resources.Load("Avatar/Avatar" + AvatarId);
        Avatar.renderer.material.SetTexture("_MainTex", TextureTex);
    }
	// Update is called once per frame
	void Update () {
	
	}
    void Select()
    {
        PersonalSettingsUIController.GetComponent<PersonalSettingsUIController>().SetAvatar(AvatarId);
    }
}
