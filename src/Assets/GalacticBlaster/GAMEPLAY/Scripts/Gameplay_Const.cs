public class Gameplay_Const
{
    // Bit indexes of Gameplay_Constants.ColorMarble: 1 << RED == MARBLE_RED.
    public enum MARBLETYPE
    {
        RED = 3,
    };
}
