/*
 * Combo node kinds A, S and D, valued 0, 1 and 2.
 */
namespace UI.InGame
{
    public enum ComboNodeType
    {
        A,
        S,
        D
    }
}
