/*
 * Color adjustment actions and layer blend modes, each valued from 0 in declaration order.
 */
namespace Valkyrie.VPaint {
    public enum VPaintActionType {
        HueShift,
        Saturation,
        Brightness,
        OpacityAdjustment,
        Contrast,
        TintColor
    }

    public enum VPaintBlendMode {
        Opaque,
        Additive,
        Multiply,
        Overlay
    }
}
