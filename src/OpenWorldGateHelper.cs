public static class OpenWorldGateHelper
{
    // Scene number the player is heading to (or is in) in the open world.
    public static int curMoveSceneNo;
}
