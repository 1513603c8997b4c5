using System.Linq;
using UnityEngine;

/// <summary>
/// Flip texture to compensate for received frames flipped
/// </summary>
public class FlipTexture : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        var mesh = GetComponent<MeshFilter>().mesh;
        // Reversing the index order flips each triangle's winding, turning its faces the other
        // way.
        mesh.triangles = mesh.triangles.Reverse().ToArray();
    }

    // Update is called once per frame
    void Update()
    {
    }
}
