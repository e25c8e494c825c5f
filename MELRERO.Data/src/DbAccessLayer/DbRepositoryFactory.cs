using MELRERO.Data.Properties;
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Reflection;
using System.Reflection.Emit;

namespace MELRERO.Data.DbAccessLayer
{
	/// <summary>
	/// Constructs new repository instances with appropriate database methods from <see cref="IRepository"/> entities.
	/// </summary>
	public sealed class DbRepositoryFactory : IRepositoryFactory
	{
		/// <summary>
		/// Compiled constructors are cached per pair of repository type and init parameter type.
		/// The parameterless form uses null as the second type, so the two forms never share an
		/// entry.
		/// </summary>
		private readonly ConcurrentDictionary<ValueTuple<Type, Type>, Delegate> _ctors = new ConcurrentDictionary<ValueTuple<Type, Type>, Delegate>();

		/// <summary>
		/// Creates a new connection based upon a connection string.
		/// </summary>
		/// <param name="connectionString">The connection string.</param>
		/// <returns>An open connection.</returns>
		public IRepositoryConnection CreateConnection(string connectionString)
		{
			return new Connection(connectionString);
		}

		/// <summary>
		/// Creates an instance of a SQL data access object.
		/// </summary>
		/// <typeparam name="TRepository">The type of the data access layer object.</typeparam>
		/// <param name="connection">The connection to use.</param>
		/// <returns>A data access object instance.</returns>
		public TRepository CreateInstance<TRepository>(IRepositoryConnection connection) where TRepository : IRepository
		{
			// The cast throws InvalidCastException if the connection was not made by this
			// factory's CreateConnection.
			return CreateInstance<TRepository, Connection>((Connection)connection);
		}

		/// <summary>
		/// Creates an instance of a SQL data access object with no initialization parameters.
		/// </summary>
		/// <typeparam name="TRepository">The type of the repository.</typeparam>
		/// <returns>A repository instance.</returns>
		public TRepository CreateInstance<TRepository>() where TRepository : IRepository
		{
			// GetOrAdd may run the factory more than once under contention, but the delegates it
			// builds are equivalent, so it does not matter which one is stored.
			var ctor = (Func<TRepository>)_ctors.GetOrAdd(new ValueTuple<Type, Type>(typeof(TRepository), null),
				_ => GetInvokeConstructor<TRepository>());
			return ctor();
		}

		/// <summary>
		/// Creates an instance of a SQL data access object with one initialization parameter.
		/// </summary>
		/// <typeparam name="TRepository">The type of the repository.</typeparam>
		/// <typeparam name="TInit">The type of the initialization parameter.</typeparam>
		/// <param name="initializationParameter">The parameter to supply to the constructor of the repository.</param>
		/// <returns>A repository instance.</returns>
		public TRepository CreateInstance<TRepository, TInit>(TInit initializationParameter) where TRepository : IRepository
		{
			var ctor = (Func<TInit, TRepository>)_ctors.GetOrAdd(new ValueTuple<Type, Type>(typeof(TRepository), typeof(TInit)),
				_ => GetInvokeConstructor<TRepository, TInit>());
			return ctor(initializationParameter);
		}

		/// <summary>
		/// Maps an interface type to its implementation by name within the same assembly and
		/// namespace: the leading character is dropped and "Db" is prefixed, so
		/// ST.Data.IOrderRepository resolves to ST.Data.DbOrderRepository. The type must exist, or
		/// GetType throws.
		/// </summary>
		private static ConstructorInfo GetConstructor(Type repositoryType, Type[] constructorArgs)
		{
			var dbRepositoryTypeName = repositoryType.Namespace + ".Db" + repositoryType.Name.Substring(1);
			var dbRepositoryType = repositoryType.Assembly.GetType(dbRepositoryTypeName, throwOnError: true, ignoreCase: false);
			// Only a public constructor with exactly these parameter types is found.
			var ctor = dbRepositoryType.GetConstructor(constructorArgs);

			if (ctor == null)
			{
				throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture,
					Resources.CannotFindRepositoryConstructor_2, constructorArgs.Length == 0 ? string.Empty : constructorArgs[0].Name, dbRepositoryTypeName));
			}

			return ctor;
		}

		private static Delegate GetInvokeConstructor<TRepository>()
		{
			var ctor = GetConstructor(typeof(TRepository), Type.EmptyTypes);
			// Emitting newobj into a dynamic method avoids reflection Invoke cost on every
			// creation once the delegate is cached.
			var method = new DynamicMethod("Ctor", typeof(TRepository), null);
			var il = method.GetILGenerator();

			il.Emit(OpCodes.Newobj, ctor);
			il.Emit(OpCodes.Ret);

			return method.CreateDelegate(typeof(Func<TRepository>));
		}

		private static Delegate GetInvokeConstructor<TRepository, TInit>()
		{
			var args = new[] { typeof(TInit) };
			var ctor = GetConstructor(typeof(TRepository), args);
			var method = new DynamicMethod("Ctor", typeof(TRepository), args);
			var il = method.GetILGenerator();

			// Loads the single init argument onto the stack for the constructor call.
			il.Emit(OpCodes.Ldarg_0);
			il.Emit(OpCodes.Newobj, ctor);
			il.Emit(OpCodes.Ret);

			return method.CreateDelegate(typeof(Func<TInit, TRepository>));
		}
	}
}
