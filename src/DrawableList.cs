/*
 * A list of drawables that is itself drawable: draw passes the effect and the static-light flag to
 * each element in list order.
 */
using System.Collections.Generic;
using Zombie.map;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System.Windows.Forms;

namespace Zombie
{
    public class DrawableList<T>: List<T> , IDrawable where T: IDrawable
{
    public void draw(Effect fx, bool onlyStaticLight)
    {
        foreach (T drawable in this)
        {
            drawable.draw(fx, onlyStaticLight);
        }
    }
}
}
