/// <summary>
/// Which of the six sphere meshes PlayerPrefs_Players.ReturnMesh hands out, in Meshes order.
/// </summary>
public enum SphereMeshes { Sphere_110, Sphere_220, Sphere_312, Sphere_420, Sphere_544, SphereUnity }
