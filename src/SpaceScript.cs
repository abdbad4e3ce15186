/*
 * Passes this tile's click to the GameController scene object's Click.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpaceScript : MonoBehaviour
{
    public void OnClick()
    {
        GameObject.Find("GameController").GetComponent<GameController>().Click(this.gameObject);
    }
}
