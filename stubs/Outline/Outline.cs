// Stand-in for the cakeslice Outline effect (namespace cakeslice): the component that marks a
// renderer to be drawn with an outline, written from the game's calls (Structure turns it on and
// off through Behaviour.enabled). Nothing is drawn.
using UnityEngine;

namespace cakeslice
{
    public class Outline : MonoBehaviour
    {
    }
}
