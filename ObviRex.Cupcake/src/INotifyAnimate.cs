/*
 * Contract for objects that render onto a supplied Graphics when animated.
 */
using System.Drawing;

namespace ObviRex.Cupcake {
    interface INotifyAnimate {
        void Animate(Graphics graphics);
    }
}
