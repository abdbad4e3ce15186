/*
 * Scales the object uniformly each frame by the smaller of padded screen width over defaltWidth
 * and padded height over defaltHeight, so the board fits both ways; ratios 0.8 and 1.2 give 0.8.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScaleBoard : MonoBehaviour
{
    public float paddingLeft, paddingRight, paddingTop, paddingBotttom;
    public float defaltWidth, defaltHeight;

    private void Start()
    {

    }

    private void Update()
    {
        if ((Screen.width - paddingLeft - paddingRight) / defaltWidth < (Screen.height - paddingTop - paddingBotttom) / defaltHeight)
        {
            transform.localScale = new Vector2((Screen.width - paddingLeft - paddingRight) / defaltWidth, (Screen.width - paddingLeft - paddingRight) / defaltWidth);
        }
        else
        {
            transform.localScale = new Vector2((Screen.height - paddingTop - paddingBotttom) / defaltHeight, (Screen.height - paddingTop - paddingBotttom) / defaltHeight);
        }
    }
}
