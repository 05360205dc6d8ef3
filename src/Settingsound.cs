/*
 * Toggles a mute flag on click and swaps this object's sprite to match; the flag is static, so all
 * instances share one value.
 */
using UnityEngine;

public class Settingsound : MonoBehaviour
{
    private SpriteRenderer render;
    public Sprite SoundOnd;
    public Sprite SoundOff;
    public static bool isMute = false;
    void Start()
    {
        render = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
    }

    public void UpdateSetting(bool ismute)
    {
        // True shows SoundOff, false shows SoundOnd.
        render.sprite = ismute ? this.SoundOff : this.SoundOnd;
    }

    void ChangIcon()
    {
        isMute = !isMute;
		UpdateSetting(isMute);
    }

    void OnMouseDown()
    {
        ChangIcon();
    }
}
