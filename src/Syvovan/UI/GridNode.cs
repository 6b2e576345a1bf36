/*
 * Adds a GridContainer and copies the "XCell" and "YCell" layout values into its Width and Height
 * as column and row counts.
 */
using UnityEngine;

namespace Syvovan.UI
{
    public class GridNode : LayoutNode
    {
        public GridNode(UILayoutConfig config, string name, LayoutProperty properties) : base(config, name, properties)
        {
        }


        protected override void BuildInternal(GameObject obj, UIState state, LayoutProperty prop)
        {
            Declare<GridContainer>(obj, true);
            prop.Use<float>("XCell", xCell =>
            {
                // The int cast truncates, so 3.7 becomes 3 columns.
                Get<GridContainer>(obj).Width = (int)xCell;
            });
            prop.Use<float>("YCell", yCell =>
            {
                Get<GridContainer>(obj).Height = (int)yCell;
            });
        }
    }
}
