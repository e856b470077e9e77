/*
 * Identifiers that decide whether they equal another identifier through IsEqualTo.
 */
namespace Valkyrie.VPaint {
    public interface IVPaintIdentifier {
        bool IsEqualTo(IVPaintIdentifier obj);
    }
}
