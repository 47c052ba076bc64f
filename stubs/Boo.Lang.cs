// Stand-in for Boo.Lang, the Boo language runtime: only Hash, the hashtable the scripts build.
namespace Boo.Lang
{
    public class Hash : System.Collections.Hashtable
    {
    }
}
