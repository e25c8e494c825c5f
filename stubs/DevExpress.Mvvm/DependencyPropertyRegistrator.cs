// Stand-in for DevExpress.Mvvm.UI.Native.DependencyPropertyRegistrator (outside code that no registry serves),
// written from 014's callers: registers WPF dependency properties of T named by an expression, with typed
// defaults and change callbacks, and overrides metadata, in one chain of calls.
using System;
using System.Linq.Expressions;
using System.Windows;
using Expression = System.Linq.Expressions.Expression;

namespace DevExpress.Mvvm.UI.Native {
	/// <summary>What a registrator chain is kept as once only metadata is left to override.</summary>
	public class PropertyMetadataRegistrator<T> where T : class { }

	/// <summary>Registers one property per call and hands back its field: DependencyPropertyRegistrator.New&lt;T&gt;().Register(...).</summary>
	public static class DependencyPropertyRegistrator {
		public static SingleRegistrator<T> New<T>() where T : DependencyObject { return new SingleRegistrator<T>(); }
		public class SingleRegistrator<T> where T : DependencyObject {
			readonly DependencyPropertyRegistrator<T> registrator = DependencyPropertyRegistrator<T>.New();
			public SingleRegistrator<T> OverrideMetadata(DependencyProperty property, object defaultValue) {
				registrator.OverrideMetadata(property, defaultValue);
				return this;
			}
			public DependencyProperty Register<TProp>(System.Linq.Expressions.Expression<Func<T, TProp>> property, TProp defaultValue, Action<T, TProp, TProp> changedCallback = null, FrameworkPropertyMetadataOptions options = FrameworkPropertyMetadataOptions.None) {
				registrator.Register(property, out DependencyProperty field, defaultValue, changedCallback, options);
				return field;
			}
		}
	}

	public class DependencyPropertyRegistrator<T> : PropertyMetadataRegistrator<T> where T : class {
		public static DependencyPropertyRegistrator<T> New() { return new DependencyPropertyRegistrator<T>(); }

		static string GetName(LambdaExpression expression) {
			Expression body = expression.Body is UnaryExpression ? ((UnaryExpression)expression.Body).Operand : expression.Body;
			MemberExpression member = body as MemberExpression;
			if(member != null) return member.Member.Name;
			MethodCallExpression call = body as MethodCallExpression;
			if(call != null && call.Method.Name.StartsWith("Get", StringComparison.Ordinal)) return call.Method.Name.Substring(3);
			throw new ArgumentException("The expression names no property or Get accessor.", nameof(expression));
		}
		static PropertyChangedCallback Changed<TProp>(Action<T, TProp, TProp> changed) {
			if(changed == null) return null;
			return (d, e) => changed((T)(object)d, (TProp)e.OldValue, (TProp)e.NewValue);
		}
		static PropertyChangedCallback Changed(Action<T> changed) {
			if(changed == null) return null;
			return (d, e) => changed((T)(object)d);
		}
		static CoerceValueCallback Coerce<TProp>(Func<T, TProp, TProp> coerce) {
			if(coerce == null) return null;
			return (d, v) => coerce((T)(object)d, (TProp)v);
		}
		static FrameworkPropertyMetadata Metadata(object defaultValue, PropertyChangedCallback changed, CoerceValueCallback coerce, FrameworkPropertyMetadataOptions options) {
			return new FrameworkPropertyMetadata(defaultValue, options, changed, coerce);
		}

		public DependencyPropertyRegistrator<T> Register<TProp>(Expression<Func<T, TProp>> property, out DependencyProperty propertyField) {
			return Register(property, out propertyField, default(TProp));
		}
		public DependencyPropertyRegistrator<T> Register<TProp>(Expression<Func<T, TProp>> property, out DependencyProperty propertyField, TProp defaultValue, FrameworkPropertyMetadataOptions options = FrameworkPropertyMetadataOptions.None) {
			return Register(property, out propertyField, defaultValue, (Action<T, TProp, TProp>)null, null, options);
		}
		public DependencyPropertyRegistrator<T> Register<TProp>(Expression<Func<T, TProp>> property, out DependencyProperty propertyField, TProp defaultValue, Action<T> changedCallback, FrameworkPropertyMetadataOptions options = FrameworkPropertyMetadataOptions.None) {
			propertyField = DependencyProperty.Register(GetName(property), typeof(TProp), typeof(T), Metadata(defaultValue, Changed(changedCallback), null, options));
			return this;
		}
		public DependencyPropertyRegistrator<T> Register<TProp>(Expression<Func<T, TProp>> property, out DependencyProperty propertyField, TProp defaultValue, Action<T, DependencyPropertyChangedEventArgs> changedCallback, FrameworkPropertyMetadataOptions options = FrameworkPropertyMetadataOptions.None) {
			PropertyChangedCallback changed = changedCallback == null ? null : new PropertyChangedCallback((d, e) => changedCallback((T)(object)d, e));
			propertyField = DependencyProperty.Register(GetName(property), typeof(TProp), typeof(T), Metadata(defaultValue, changed, null, options));
			return this;
		}
		public DependencyPropertyRegistrator<T> Register<TProp>(Expression<Func<T, TProp>> property, out DependencyProperty propertyField, TProp defaultValue, Action<T, TProp, TProp> changedCallback, FrameworkPropertyMetadataOptions options = FrameworkPropertyMetadataOptions.None) {
			return Register(property, out propertyField, defaultValue, changedCallback, null, options);
		}
		public DependencyPropertyRegistrator<T> Register<TProp>(Expression<Func<T, TProp>> property, out DependencyProperty propertyField, TProp defaultValue, Func<T, TProp, TProp> coerceCallback, FrameworkPropertyMetadataOptions options = FrameworkPropertyMetadataOptions.None) {
			return Register(property, out propertyField, defaultValue, (Action<T, TProp, TProp>)null, coerceCallback, options);
		}
		public DependencyPropertyRegistrator<T> Register<TProp>(Expression<Func<T, TProp>> property, out DependencyProperty propertyField, TProp defaultValue, Action<T, TProp, TProp> changedCallback, Func<T, TProp, TProp> coerceCallback, FrameworkPropertyMetadataOptions options = FrameworkPropertyMetadataOptions.None) {
			propertyField = DependencyProperty.Register(GetName(property), typeof(TProp), typeof(T), Metadata(defaultValue, Changed(changedCallback), Coerce(coerceCallback), options));
			return this;
		}

		public DependencyPropertyRegistrator<T> RegisterReadOnly<TProp>(Expression<Func<T, TProp>> property, out DependencyPropertyKey propertyKey, out DependencyProperty propertyField, TProp defaultValue, FrameworkPropertyMetadataOptions options = FrameworkPropertyMetadataOptions.None) {
			return RegisterReadOnly(property, out propertyKey, out propertyField, defaultValue, (Action<T, TProp, TProp>)null, null, options);
		}
		public DependencyPropertyRegistrator<T> RegisterReadOnly<TProp>(Expression<Func<T, TProp>> property, out DependencyPropertyKey propertyKey, out DependencyProperty propertyField, TProp defaultValue, Action<T> changedCallback, FrameworkPropertyMetadataOptions options = FrameworkPropertyMetadataOptions.None) {
			propertyKey = DependencyProperty.RegisterReadOnly(GetName(property), typeof(TProp), typeof(T), Metadata(defaultValue, Changed(changedCallback), null, options));
			propertyField = propertyKey.DependencyProperty;
			return this;
		}
		public DependencyPropertyRegistrator<T> RegisterReadOnly<TProp>(Expression<Func<T, TProp>> property, out DependencyPropertyKey propertyKey, out DependencyProperty propertyField, TProp defaultValue, Action<T, TProp, TProp> changedCallback, FrameworkPropertyMetadataOptions options = FrameworkPropertyMetadataOptions.None) {
			return RegisterReadOnly(property, out propertyKey, out propertyField, defaultValue, changedCallback, null, options);
		}
		public DependencyPropertyRegistrator<T> RegisterReadOnly<TProp>(Expression<Func<T, TProp>> property, out DependencyPropertyKey propertyKey, out DependencyProperty propertyField, TProp defaultValue, Action<T, TProp, TProp> changedCallback, Func<T, TProp, TProp> coerceCallback, FrameworkPropertyMetadataOptions options = FrameworkPropertyMetadataOptions.None) {
			propertyKey = DependencyProperty.RegisterReadOnly(GetName(property), typeof(TProp), typeof(T), Metadata(defaultValue, Changed(changedCallback), Coerce(coerceCallback), options));
			propertyField = propertyKey.DependencyProperty;
			return this;
		}

		public DependencyPropertyRegistrator<T> RegisterAttached<TProp>(Expression<Func<DependencyObject, TProp>> getter, out DependencyProperty propertyField, TProp defaultValue, FrameworkPropertyMetadataOptions options = FrameworkPropertyMetadataOptions.None) {
			return RegisterAttached<DependencyObject, TProp>(getter, out propertyField, defaultValue, null, options);
		}
		public DependencyPropertyRegistrator<T> RegisterAttached<TProp>(Expression<Func<DependencyObject, TProp>> getter, out DependencyProperty propertyField, TProp defaultValue, Action<DependencyObject, TProp, TProp> changedCallback, FrameworkPropertyMetadataOptions options = FrameworkPropertyMetadataOptions.None) {
			return RegisterAttached<DependencyObject, TProp>(getter, out propertyField, defaultValue, changedCallback, options);
		}
		public DependencyPropertyRegistrator<T> RegisterAttached<TProp>(Expression<Func<DependencyObject, TProp>> getter, out DependencyProperty propertyField, TProp defaultValue, Action<DependencyObject> changedCallback, FrameworkPropertyMetadataOptions options = FrameworkPropertyMetadataOptions.None) {
			return RegisterAttached<DependencyObject, TProp>(getter, out propertyField, defaultValue, changedCallback == null ? null : new Action<DependencyObject, TProp, TProp>((d, oldValue, newValue) => changedCallback(d)), options);
		}
		public DependencyPropertyRegistrator<T> RegisterAttachedReadOnly<TProp>(Expression<Func<DependencyObject, TProp>> getter, out DependencyPropertyKey propertyKey, out DependencyProperty propertyField, TProp defaultValue, Action<DependencyObject, TProp, TProp> changedCallback, FrameworkPropertyMetadataOptions options = FrameworkPropertyMetadataOptions.None) {
			PropertyChangedCallback changed = changedCallback == null ? null : new PropertyChangedCallback((d, e) => changedCallback(d, (TProp)e.OldValue, (TProp)e.NewValue));
			propertyKey = DependencyProperty.RegisterAttachedReadOnly(GetName(getter), typeof(TProp), typeof(T), Metadata(defaultValue, changed, null, options));
			propertyField = propertyKey.DependencyProperty;
			return this;
		}
		/// <summary>An attached property read on the owner type, whose change callback gets owners only.</summary>
		public DependencyPropertyRegistrator<T> RegisterAttached<TProp>(Expression<Func<T, TProp>> getter, out DependencyProperty propertyField, TProp defaultValue, Action<T, TProp, TProp> changedCallback, FrameworkPropertyMetadataOptions options = FrameworkPropertyMetadataOptions.None) {
			PropertyChangedCallback changed = changedCallback == null ? null
				: new PropertyChangedCallback((d, e) => { if(d is T) changedCallback((T)(object)d, (TProp)e.OldValue, (TProp)e.NewValue); });
			propertyField = DependencyProperty.RegisterAttached(GetName(getter), typeof(TProp), typeof(T), Metadata(defaultValue, changed, null, options));
			return this;
		}
		public DependencyPropertyRegistrator<T> RegisterAttached<TTarget, TProp>(Expression<Func<TTarget, TProp>> getter, out DependencyProperty propertyField, TProp defaultValue, FrameworkPropertyMetadataOptions options = FrameworkPropertyMetadataOptions.None) where TTarget : DependencyObject {
			return RegisterAttached(getter, out propertyField, defaultValue, null, options);
		}
		public DependencyPropertyRegistrator<T> RegisterAttached<TTarget, TProp>(Expression<Func<TTarget, TProp>> getter, out DependencyProperty propertyField, TProp defaultValue, Action<TTarget, TProp, TProp> changedCallback, FrameworkPropertyMetadataOptions options = FrameworkPropertyMetadataOptions.None) where TTarget : DependencyObject {
			PropertyChangedCallback changed = changedCallback == null ? null
				: new PropertyChangedCallback((d, e) => { if(d is TTarget) changedCallback((TTarget)d, (TProp)e.OldValue, (TProp)e.NewValue); });
			propertyField = DependencyProperty.RegisterAttached(GetName(getter), typeof(TProp), typeof(T), Metadata(defaultValue, changed, null, options));
			return this;
		}

		public DependencyPropertyRegistrator<T> AddOwner<TProp>(Expression<Func<T, TProp>> property, out DependencyProperty propertyField, DependencyProperty source, TProp defaultValue, Action<T> changedCallback, FrameworkPropertyMetadataOptions options = FrameworkPropertyMetadataOptions.None) {
			propertyField = source.AddOwner(typeof(T), Metadata(defaultValue, Changed(changedCallback), null, options));
			return this;
		}
		public DependencyPropertyRegistrator<T> AddOwner<TProp>(Expression<Func<T, TProp>> property, out DependencyProperty propertyField, DependencyProperty source, TProp defaultValue, Action<T, TProp, TProp> changedCallback = null, FrameworkPropertyMetadataOptions options = FrameworkPropertyMetadataOptions.None) {
			propertyField = source.AddOwner(typeof(T), Metadata(defaultValue, Changed(changedCallback), null, options));
			return this;
		}

		/// <summary>Adds a change callback for T, keeping the property's default.</summary>
		public DependencyPropertyRegistrator<T> OverrideMetadata(DependencyProperty property, Action<T> changedCallback) {
			return OverrideMetadata(property, property.GetMetadata(typeof(T)).DefaultValue, changedCallback);
		}
		public DependencyPropertyRegistrator<T> OverrideMetadata(DependencyProperty property, object defaultValue, Action<T> changedCallback = null, FrameworkPropertyMetadataOptions options = FrameworkPropertyMetadataOptions.None) {
			property.OverrideMetadata(typeof(T), Metadata(defaultValue, Changed(changedCallback), null, options));
			return this;
		}
		public DependencyPropertyRegistrator<T> OverrideMetadata<TProp>(DependencyProperty property, TProp defaultValue, Action<T, TProp, TProp> changedCallback, FrameworkPropertyMetadataOptions options = FrameworkPropertyMetadataOptions.None) {
			property.OverrideMetadata(typeof(T), Metadata(defaultValue, Changed(changedCallback), null, options));
			return this;
		}
		public DependencyPropertyRegistrator<T> OverrideDefaultStyleKey() {
			StyleKey.Property.OverrideMetadata(typeof(T), new FrameworkPropertyMetadata(typeof(T)));
			return this;
		}
		class StyleKey : FrameworkElement {
			public static DependencyProperty Property { get { return DefaultStyleKeyProperty; } }
		}
	}
}
