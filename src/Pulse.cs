/*
 * Scales the object each frame to minsize plus amount times the sine of a counter that grows by
 * speed per frame.
 */
using UnityEngine;

public class Pulse : MonoBehaviour
{
    public float speed = 0.5f;
    public float amount = 0.5f;
    public float minsize = 0.5f;
    private float WaveCount = 1;

    private void Start()
    {

    }

    private void Update()
    {
        var size = Mathf.Sin(WaveCount) * amount + minsize;
        transform.localScale = new Vector3(size, size);
        WaveCount += speed;
    }
}
