/*
 * Forces each concrete key type to supply its own ToString.
 */
namespace MELRERO.Data.DbAccessLayer
{
    public abstract class KeyBase
    {
        public abstract override string ToString();
    }
}
