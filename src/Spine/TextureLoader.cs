/*
 * Spine atlas texture contract: Load is given an atlas page and a path, and Unload is given a
 * texture as an object.
 */
namespace Spine {
	public interface TextureLoader {
		void Load (AtlasPage page, string path);
		void Unload (object texture);
	}
}
