/*
 * Base for editor gizmo drawers. The subclass's DrawVisualization runs on every gizmo pass when
 * drawAlways is set, otherwise only while the object is selected, and never while the component is
 * disabled.
 */
using UnityEngine;

namespace MapData.Debugging
{
    [ExecuteInEditMode]
    public abstract class Visualizer : MonoBehaviour
    {
        public bool drawAlways;

        private void OnDrawGizmos()
        {
            if (drawAlways && enabled)
                DrawVisualization();
        }

        private void OnDrawGizmosSelected()
        {
            if (!drawAlways && enabled)
                DrawVisualization();
        }
        protected abstract void DrawVisualization();
    }
}
