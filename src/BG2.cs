/*
 * Sets a background image from a sprite under Pic/BG and changes only the alpha of the background
 * and of a black overlay, keeping their RGB colors.
 */
using UnityEngine;
using UnityEngine.UI;

public class BG2 : MonoBehaviour
{

    public Image tBG;
    public Image tBlack;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void SetBG(string filename)
    {
        tBG.sprite = ResourceTool.ImgPrefab.loadSprite("Pic/BG/" + filename);
        tBG.gameObject.SetActive(true);
    }
    public void Fade(float val)
    {
        Color c = tBG.color;
        // Unity colors take alpha from 0 to 1.
        c.a = val;
        tBG.color = c;
    }
    public void SetBlackAlpha(float val)
    {
        Color c = tBlack.color;
        c.a = val;
        tBlack.color = c;
    }
}
