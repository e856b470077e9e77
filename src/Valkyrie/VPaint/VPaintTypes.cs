/*
 * Progress reports pairing a progress value with a message; the layer variant also carries a
 * result.
 */
namespace Valkyrie.VPaint {
    public struct VPaintProgress {
        public float progress;
        public string message;
    }
    
    public struct VPaintLayerProgress {
        public float progress;
        public string message;
        public VPaintLayer result;
    }
}
