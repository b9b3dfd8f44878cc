public class CustomWallController3D : CustomWallControllerBase {}
public class GoView : UnityEngine.MonoBehaviour {}
public static class GLDraw2D {}
public static class EnumType {}
public static class ResourceManage {}
