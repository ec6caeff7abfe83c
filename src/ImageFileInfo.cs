/*
 * Holds an image type and an image count as plain public fields.
 */
namespace ByrToBmp
{
	public class ImageFileInfo
	{
		public IMAGE_TYPE type;
		public int image_num;

		public ImageFileInfo()
		{
		}
	}
}
