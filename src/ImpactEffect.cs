using UnityEngine;

public class ImpactEffect : MonoBehaviour
{

    private ParticleSystem ps;

    // Use this for initialization
    void Start()
    {
        ps = GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        // IsAlive() counts child particle systems too, so all must finish first.
        if (!ps.IsAlive())
        {
            Destroy(this.gameObject);
        }
    }

}
