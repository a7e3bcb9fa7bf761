using UnityEngine;

public class BoxSettler : MonoBehaviour
{
    public GameObject cucBox;

    public bool isOneTime;

    private bool oneTime = true;

    private float limitTime;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        // Every 0.1 s, pins the box to height 0.1 while keeping x and z.
        if (oneTime)
        {
            limitTime += Time.deltaTime;
            if (limitTime > 0.1f)
            {
                var pos = new Vector3(cucBox.transform.position.x, 0.1f, cucBox.transform.position.z);
                cucBox.transform.position = pos;
                limitTime = 0f;
                // With isOneTime set, the box is pinned once only.
                if (isOneTime)
                {
                    oneTime = false;
                }
            }
        }
    }
}
