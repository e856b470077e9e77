using UnityEngine;

namespace SealManager
{
    public class UITutorialAction
    {
        public UITutorialActionType type;
        public UITutorialAnchorType areaAnchor;
        public Vector2 areaTopLeft;
        public Vector2 areaBottomRight;
        public Vector2 clickTopLeft;
        public Vector2 clickBottomRight;
        public bool hideFrame;
        public bool hintActive;
        public UITutorialHintAnchorType hintAnchor;
        public int hintStrIdx;
        public bool tooltipActive;
        public UITutorialToolTipPivotType tooltipPivot;
        public int tooltipStrIdx;
        public bool sendServer;

        /// <summary>
        /// Builds one UI tutorial step from a CSV row. Column names must match the headers exactly,
        /// and a flag is true only for 1.
        /// </summary>
        public UITutorialAction(CSVReader reader)
        {
            // Enum columns are cast as read, so a number outside the enum is kept as it is.
            type = (UITutorialActionType)reader.GetInt("Type");
            areaAnchor = (UITutorialAnchorType)reader.GetInt("AreaAnchor");
            // The area and click rects are each two corners: left/top and right/bottom.
            areaTopLeft = new Vector2(reader.GetFloat("AreaLeft"), reader.GetFloat("AreaTop"));
            areaBottomRight = new Vector2(reader.GetFloat("AreaRight"), reader.GetFloat("AreaBottom"));
            clickTopLeft = new Vector2(reader.GetFloat("ClickLeft"), reader.GetFloat("ClickTop"));
            clickBottomRight = new Vector2(reader.GetFloat("ClickRight"), reader.GetFloat("ClickBottom"));
            hideFrame = reader.GetInt("HideFrame") == 1;
            hintActive = reader.GetInt("HintActive") == 1;
            hintAnchor = (UITutorialHintAnchorType)reader.GetInt("HintAnchor");
            hintStrIdx = reader.GetInt("HintStrIdx");
            tooltipActive = reader.GetInt("TooltipActive") == 1;
            tooltipPivot = (UITutorialToolTipPivotType)reader.GetInt("TooltipPivot");
            tooltipStrIdx = reader.GetInt("TooltipStrIdx");
            sendServer = reader.GetInt("SendServer") == 1;
        }
    }
}
