/*
 * Declares one method that renders the implementing object as a System.Drawing Image.
 */
using System.Drawing;

namespace Exodus.Types
{
    public interface IToImage
    {
        Image ToImage();
    }
}
