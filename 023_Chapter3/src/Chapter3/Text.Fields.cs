/*
 * Holds the DirectDraw device, two surfaces and a destination rectangle that the Text form shares.
 */
using System.Drawing;
using Microsoft.DirectX.DirectDraw;

namespace Chapter3
{
    public partial class Text
    {
        private Device draw;
        private Surface primary;
        private Surface buffer;
        private Rectangle destination;
    }
}
