using UnityEngine;

namespace SealManager
{
    public class IngameTutorialAction
    {
        public IngameTutorialActionType type;
        public bool customBool;
        public int customInt;
        public int customInt2;
        public UITutorialAnchorType areaAnchor;
        public Vector2 areaTopLeft;
        public Vector2 areaBottomRight;
        public Vector2 clickTopLeft;
        public Vector2 clickBottomRight;
        public bool hintActive;
        public UITutorialHintAnchorType hintAnchor;
        public int hintStrIdx;
        public int tooltipX;
        public int tooltipY;
        public int tooltipWidth;
        public int tooltipHeight;

        public IngameTutorialAction(CSVReader reader)
        {
            // Enum casts accept any integer, so a type number outside the enum passes through
            // unchanged.
            type = (IngameTutorialActionType)reader.GetInt("Type");
            // Flag columns are on only when the cell is 1; any other number means off.
            customBool = reader.GetInt("CustomBool") == 1;
            customInt = reader.GetInt("CustomInt");
            customInt2 = reader.GetInt("CustomInt2");
            areaAnchor = (UITutorialAnchorType)reader.GetInt("AreaAnchor");
            // Each rect is stored as left/top and right/bottom columns, which are paired into two
            // corner points.
            areaTopLeft = new Vector2(reader.GetFloat("AreaLeft"), reader.GetFloat("AreaTop"));
            areaBottomRight = new Vector2(reader.GetFloat("AreaRight"), reader.GetFloat("AreaBottom"));
            clickTopLeft = new Vector2(reader.GetFloat("ClickLeft"), reader.GetFloat("ClickTop"));
            clickBottomRight = new Vector2(reader.GetFloat("ClickRight"), reader.GetFloat("ClickBottom"));
            hintActive = reader.GetInt("HintActive") == 1;
            hintAnchor = (UITutorialHintAnchorType)reader.GetInt("HintAnchor");
            hintStrIdx = reader.GetInt("HintStrIdx");
            tooltipX = reader.GetInt("TooltipX");
            tooltipY = reader.GetInt("TooltipY");
            tooltipWidth = reader.GetInt("TooltipWidth");
            tooltipHeight = reader.GetInt("TooltipHeight");
        }
    }
}
