/*
 * Contract for items that can be told to redraw themselves through RedrawItem.
 */
using UnityEngine;

namespace Dordevel
{
    public interface IUpdatable
    {
        void RedrawItem();
    }
}
