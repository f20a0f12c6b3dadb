/*
 * Lets a SCENE_ID switch the scene itself through GameManager's scene manager, with no transition
 * style by default.
 */
using QuaraVan;

namespace QuaraVan
{
    //拓展方法类
    public static class SCENE_ID_EX
    {
        public static void Show(this SCENE_ID scene_id_, SCENE_STYLE style_ = SCENE_STYLE.NONE)
        {
            GameManager.SceneManager.ChangeScene(scene_id_, style_);
        }
    }
}
