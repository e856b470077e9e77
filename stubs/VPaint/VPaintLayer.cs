// Stand-in for VPaint's VPaintLayer: a layer of painted vertex colours, which nothing here draws.
namespace Valkyrie.VPaint
{
    public class VPaintLayer
    {
    }
}
