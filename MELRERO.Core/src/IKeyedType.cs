/*
 * Exposes a unique key; because TKey is covariant, an IKeyedType<string> also serves as an
 * IKeyedType<object>.
 */
namespace MELRERO.Core
{
	public interface IKeyedType<out TKey>
	{
		TKey UniqueId { get; }
	}
}
