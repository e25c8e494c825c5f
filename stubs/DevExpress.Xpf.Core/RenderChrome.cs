// Stand-in for the lightweight render chrome of DevExpress.Xpf.Core (DevExpress WPF, outside code that no registry
// serves; a renderer, so a plain stand-in): a Chrome is a FrameworkElement with content whose render template is a
// list of named render elements. Each element gets a context that keeps the values the code sets (visibility, brushes,
// sizes, content); nothing is drawn. 014's themes, which would fill the templates, are not in the repository.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Markup;

namespace DevExpress.Xpf.Core.Native {
	/// <summary>A named element of a render template; it makes the context that holds its state in one chrome.</summary>
	public class FrameworkRenderElement {
		public string Name { get; set; }
		public FrameworkRenderElementContext CreateContext() {
			FrameworkRenderElementContext context = CreateContextInstance();
			context.Name = Name;
			return context;
		}
		protected virtual FrameworkRenderElementContext CreateContextInstance() { return new FrameworkRenderElementContext(this); }
	}
	public class RenderBorder : FrameworkRenderElement {
		protected override FrameworkRenderElementContext CreateContextInstance() { return new RenderBorderContext(this); }
	}
	public class RenderContentPresenter : FrameworkRenderElement {
		protected override FrameworkRenderElementContext CreateContextInstance() { return new RenderContentPresenterContext(this); }
	}
	/// <summary>A render element that stands for a real framework element, which it creates for its context.</summary>
	public class RenderRealContentPresenter : FrameworkRenderElement {
		public bool RecognizesAccessKey { get; set; }
		protected override FrameworkRenderElementContext CreateContextInstance() { return new RenderRealContentPresenterContext(this); }
		protected internal virtual FrameworkElement CreateFrameworkElement(FrameworkRenderElementContext context) {
			return new ContentPresenter { RecognizesAccessKey = RecognizesAccessKey };
		}
	}

	[ContentProperty("Elements")]
	public class RenderTemplate {
		public List<FrameworkRenderElement> Elements { get; } = new List<FrameworkRenderElement>();
	}

	public class FrameworkRenderElementContext {
		public FrameworkRenderElementContext(FrameworkRenderElement factory) { Factory = factory; }
		public FrameworkRenderElement Factory { get; }
		public string Name { get; set; }
		public Visibility Visibility { get; set; }
		/// <summary>The opacity set on the element; null: none set (drawn opaque).</summary>
		public double? Opacity { get; set; }
		public double Width { get; set; } = double.NaN;
		public double Height { get; set; } = double.NaN;
		public Thickness Margin { get; set; }
		public HorizontalAlignment HorizontalAlignment { get; set; }
		public VerticalAlignment VerticalAlignment { get; set; }
		/// <summary>Whether the mouse is over the element (never: nothing is drawn here).</summary>
		public bool IsMouseOverCore { get { return false; } }
	}
	public class RenderBorderContext : FrameworkRenderElementContext {
		public RenderBorderContext(FrameworkRenderElement factory) : base(factory) { }
		public Brush Background { get; set; }
		public Brush BorderBrush { get; set; }
		public Thickness BorderThickness { get; set; }
	}
	public class RenderContentPresenterContext : FrameworkRenderElementContext {
		public RenderContentPresenterContext(FrameworkRenderElement factory) : base(factory) { }
		public object Content { get; set; }
		public DataTemplate ContentTemplate { get; set; }
		public DataTemplateSelector ContentTemplateSelector { get; set; }
	}
	public class RenderRealContentPresenterContext : FrameworkRenderElementContext {
		public RenderRealContentPresenterContext(RenderRealContentPresenter factory) : base(factory) {
			Control = factory.CreateFrameworkElement(this);
		}
		public FrameworkElement Control { get; }
	}

	/// <summary>The contexts of one chrome's template, by element name.</summary>
	public class Namescope {
		readonly Dictionary<string, FrameworkRenderElementContext> elements = new Dictionary<string, FrameworkRenderElementContext>();
		internal void Register(FrameworkRenderElementContext context) {
			if(!string.IsNullOrEmpty(context.Name)) elements[context.Name] = context;
		}
		public FrameworkRenderElementContext GetElement(string name) {
			FrameworkRenderElementContext context;
			return name != null && elements.TryGetValue(name, out context) ? context : null;
		}
	}

	public class Chrome : FrameworkElement {
		public static readonly DependencyProperty ContentProperty = DependencyProperty.Register("Content", typeof(object), typeof(Chrome),
			new FrameworkPropertyMetadata(null, (d, e) => ((Chrome)d).OnContentChanged(e.OldValue, e.NewValue)));
		public static readonly DependencyProperty ContentTemplateProperty = DependencyProperty.Register("ContentTemplate", typeof(DataTemplate), typeof(Chrome),
			new FrameworkPropertyMetadata(null, (d, e) => ((Chrome)d).OnContentTemplateChanged((DataTemplate)e.OldValue, (DataTemplate)e.NewValue)));
		public static readonly DependencyProperty ContentTemplateSelectorProperty = DependencyProperty.Register("ContentTemplateSelector", typeof(DataTemplateSelector), typeof(Chrome),
			new FrameworkPropertyMetadata(null, (d, e) => ((Chrome)d).OnContentTemplateSelectorChanged((DataTemplateSelector)e.OldValue, (DataTemplateSelector)e.NewValue)));
		public static readonly DependencyProperty RenderTemplateProperty = DependencyProperty.Register("RenderTemplate", typeof(RenderTemplate), typeof(Chrome),
			new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsMeasure, (d, e) => ((Chrome)d).ResetContext()));
		FrameworkRenderElementContext root;

		public object Content { get { return GetValue(ContentProperty); } set { SetValue(ContentProperty, value); } }
		public DataTemplate ContentTemplate { get { return (DataTemplate)GetValue(ContentTemplateProperty); } set { SetValue(ContentTemplateProperty, value); } }
		public DataTemplateSelector ContentTemplateSelector { get { return (DataTemplateSelector)GetValue(ContentTemplateSelectorProperty); } set { SetValue(ContentTemplateSelectorProperty, value); } }
		public RenderTemplate RenderTemplate { get { return (RenderTemplate)GetValue(RenderTemplateProperty); } set { SetValue(RenderTemplateProperty, value); } }
		/// <summary>When true, the chrome's own content presenter gets Content and its templates.</summary>
		protected bool EnableContentPresenterLogic { get; set; } = true;
		protected Namescope Namescope { get; private set; } = new Namescope();

		protected virtual void OnContentChanged(object oldContent, object newContent) { }
		protected virtual void OnContentTemplateChanged(DataTemplate oldContentTemplate, DataTemplate newContentTemplate) { }
		protected virtual void OnContentTemplateSelectorChanged(DataTemplateSelector oldContentTemplateSelector, DataTemplateSelector newContentTemplateSelector) { }
		/// <summary>Makes the contexts of the render template's elements; the first is the root.</summary>
		protected virtual FrameworkRenderElementContext InitializeContext() {
			Namescope = new Namescope();
			FrameworkRenderElementContext first = null;
			if(RenderTemplate != null)
				foreach(FrameworkRenderElement element in RenderTemplate.Elements) {
					FrameworkRenderElementContext context = element.CreateContext();
					Namescope.Register(context);
					first = first ?? context;
				}
			return first;
		}
		protected virtual void ReleaseContext(FrameworkRenderElementContext context) { Namescope = new Namescope(); }
		void ResetContext() {
			if(root != null) ReleaseContext(root);
			root = null;
			InvalidateMeasure();
		}
		protected override Size MeasureOverride(Size availableSize) {
			if(root == null && RenderTemplate != null)
				root = InitializeContext();
			return base.MeasureOverride(availableSize);
		}
	}
}
