// Stand-in for the FieldCommon library (custom-field mapping), which is not available
// here. The project only constructs these two types; nothing of theirs is called.
namespace FieldCommon
{
    public interface IFieldProvider
    {
    }

    public class FieldMapManager
    {
    }
}
