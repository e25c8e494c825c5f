/*
 * Extends ReadOnlyAccessorBase with an abstract ValidateNullFields that returns a string array.
 */
namespace MELRERO.Data.DbAccessLayer
{
    public abstract class MutableAccessorBase : ReadOnlyAccessorBase
    {
        protected internal abstract string[] ValidateNullFields();
    }
}
