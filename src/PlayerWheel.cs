using UnityEngine;

public class PlayerWheel : MonoBehaviour
{
    public float speed = 1;

    /// <summary>
    /// Rotation is proportional to horizontal distance and frame time; the sign gives the
    /// direction.
    /// </summary>
    public void Rotate(float lrDelta)
    {
        transform.Rotate(Vector3.forward * lrDelta * speed * Time.deltaTime);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
