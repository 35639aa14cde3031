/*
 * Keeps the camera centered on the player's torso in each LateUpdate and eases its orthographic
 * size toward a zoom level chosen from the torso's speed, so faster movement shows more of the
 * scene.
 */
using UnityEngine;

public class CamFollow : MonoBehaviour
{

    public GameObject player;
    Vector3 offset;
    Rigidbody2D rb2d;
    Camera thiscam;
    public float size;
    float original;
    public float speed;

    void Start()
    {
        player = GameObject.Find("torsoPlay");
        rb2d = player.GetComponent<Rigidbody2D>();
        thiscam = GetComponent<Camera>();
        // The camera is snapped onto the player first, so the stored offset holds only the z
        // difference.
        this.transform.position = new Vector3(player.transform.position.x, player.transform.position.y, this.transform.position.z);
        offset = this.transform.position - player.transform.position;
    }

    private void LateUpdate()
    {
        this.transform.position = player.transform.position + offset;

        // Speeds of exactly 13 or 20 match none of the first three bands and fall to the last
        // branch, size 6.
        if (rb2d.velocity.magnitude > 20)
        {
            // A Lerp with t = 1.3·deltaTime closes about 2% of the gap per frame at 60 fps.
            thiscam.orthographicSize = Mathf.Lerp(thiscam.orthographicSize, 11, 1.3f*Time.deltaTime);
        }
        else if (rb2d.velocity.magnitude > 13 && rb2d.velocity.magnitude < 20) 
        {
            thiscam.orthographicSize = Mathf.Lerp(thiscam.orthographicSize, 9, 1.3f * Time.deltaTime);
        }
        else if (rb2d.velocity.magnitude > 6 && rb2d.velocity.magnitude < 13)
        {
            thiscam.orthographicSize = Mathf.Lerp(thiscam.orthographicSize, 7.5f, 1.3f * Time.deltaTime);
        }
        else
        {
            thiscam.orthographicSize = Mathf.Lerp(thiscam.orthographicSize, 6, 1.3f * Time.deltaTime);
        }

    }
}
