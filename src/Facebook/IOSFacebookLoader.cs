/*
 * Supplies the compiled Facebook loader with the iOS implementation, obtained through
 * FBComponentFactory.GetComponent.
 */
namespace Facebook
{
    public class IOSFacebookLoader : global::FB.CompiledFacebookLoader
    {
        protected override IFacebook fb
        {
            get
            {
                return FBComponentFactory.GetComponent<IOSFacebook>();
            }
        }
    }
}
