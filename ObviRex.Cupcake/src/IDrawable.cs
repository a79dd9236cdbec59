/*
 * Lets an object paint itself into a given rectangle of a Graphics.
 */
using System.Drawing;

namespace ObviRex.Cupcake
{
    interface IDrawable
    {
        void Draw(Graphics graphics, Rectangle destination);
    }
}
