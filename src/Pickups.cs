/*
 * Moves an item back and forth along one chosen axis between min and max, and counts it as a
 * collected orb when the player touches it.
 */
using UnityEngine;

[System.Serializable]
public enum ChooseVector {X, Y, Z};

public class Pickups : MonoBehaviour {
    public Transform item;
    public float speed = 1f;
    public ChooseVector vector;
    public Vector3 max, min;
	
	// Update is called once per frame
	void Update () {
        // The two unchosen axes are copied from the current position into min and max, so the lerp
        // moves only the chosen axis. PingPong rises from 0 to speed and back, and Lerp clamps t
        // to 0..1, so with speed 2 the item rests at max while the value is above 1.
        if(vector == ChooseVector.X)
        {
            max.z = item.transform.position.z;
            max.y = item.transform.position.y;
            min.z = item.transform.position.z;
            min.y = item.transform.position.y;
            item.transform.position = Vector3.Lerp(min, max, Mathf.PingPong(Time.time, speed));
        }

        if(vector == ChooseVector.Y)
        {
            max.x = item.transform.position.x;
            max.z = item.transform.position.z;
            min.x = item.transform.position.x;
            min.z = item.transform.position.z;
            item.transform.position = Vector3.Lerp(min, max, Mathf.PingPong(Time.time, speed));
        }

        if(vector == ChooseVector.Z)
        {
            max.x = item.transform.position.x;
            max.y = item.transform.position.y;
            min.x = item.transform.position.x;
            min.y = item.transform.position.y;
            item.transform.position = Vector3.Lerp(min, max, Mathf.PingPong(Time.time, speed));
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Destroy(gameObject);
            Orbs.orbs += 1;
        }
    }
}
