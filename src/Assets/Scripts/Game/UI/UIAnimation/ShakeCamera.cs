/*
 * Shakes local x and z around the position captured on enable, by a random offset whose range
 * shrinks by dampingFx each frame. Once that range is at most 0.1, the position is restored and
 * the component destroys itself.
 */
using UnityEngine;

public class ShakeCamera : MonoBehaviour
{
    //震动距离
    public float CameraShake = 5f;
    private float cameraShake = 2f;
    public float dampingFx = .95f;
    private Vector3 startPos = Vector3.zero;
    void OnEnable()
    {
        cameraShake = CameraShake;

        startPos = transform.localPosition;
    }

    void Update()
    {
        if (cameraShake > 0.1f)
        {
            transform.localPosition = new Vector3
            (1 * (startPos.x + Random.Range(0f, cameraShake) - cameraShake * .5f)
            , startPos.y, transform.localPosition.z);
            transform.localPosition = new Vector3(transform.localPosition.x,
                startPos.y, 1 * (startPos.z + Random.Range(0f, cameraShake) - cameraShake * .5f));//水平
            cameraShake *=dampingFx;
        }
        else
        {
            transform.localPosition = startPos;
            Destroy(GetComponent<ShakeCamera>());
        }
    }
}
