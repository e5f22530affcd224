/// <summary>
/// When use overlay NGUI camera.设置渲染层级
/// </summary>
public class LayerOrder
{
    /// <summary>
    /// Values per pose and facing: sit_front is the smallest, walk the largest, and the side poses
    /// share 5.
    /// </summary>
    public static int sit_front = 3;
    public static int stand_left = 5;
    public static int stand_right = 5;
    public static int sit_left = 5;
    public static int sit_right = 5;
    public static int sit_back = 7;
    public static int stand_front = 10;
    public static int stand_back = 10;
    public static int walk = 20;
}
