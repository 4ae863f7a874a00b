using UnityEngine;

/// <summary>
/// Supply box that carries ammunition of the single type set in bulletType.
/// </summary>
public class AmmoSupport : MonoBehaviour
{
    public BulletType bulletType;
    public Renderer box;
    Rigidbody rb;
    bool opened;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        if (opened)
            return;
    }
}
