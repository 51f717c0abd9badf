/// <summary>
/// Floor materials that pick the footstep clip; the order follows PlayerController's clip fields.
/// </summary>
public enum GroundMaterial {
    Concrete,
    Mud,
    Wood,
    Leaves,
    Soil
}
