/*
 * Hosts content inside a render-element chrome by forwarding its Content, ContentTemplate and
 * ContentTemplateSelector to a real ContentPresenter found in the render namescope.
 * InitializeContext looks up the part named PART_ContentPresenter, keeps its context and then runs
 * Setup. Content and template changes later push the new values into that presenter.
 * ReleaseContext drops the reference. Between the two, every forward is a no-op.
 * StaticRenderTemplate copies each new value into RenderTemplate.
 */
using System.Windows.Controls;
using DevExpress.Xpf.Core.Native;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Mvvm.Native;
using System.Linq.Expressions;
namespace DevExpress.Xpf.Scheduling.Visual {
	public class ChromeBase : Chrome {
		protected ContentPresenter ContentPresenter {
			get {
				// Yields null while no presenter context is held, so callers must tolerate a null
				// presenter.
				return ContentPresenterContext.With(x => (ContentPresenter)x.Control);
			}
		}
		private RenderRealContentPresenterContext ContentPresenterContext { get; set; }
		public static readonly System.Windows.DependencyProperty StaticRenderTemplateProperty;
		public RenderTemplate StaticRenderTemplate {
			get { return (RenderTemplate)GetValue(StaticRenderTemplateProperty); }
			set { SetValue(StaticRenderTemplateProperty, value); }
		}
		static ChromeBase() {
			DependencyPropertyRegistrator<ChromeBase>.New()
				.OverrideDefaultStyleKey()
				.Register(x => x.StaticRenderTemplate, out StaticRenderTemplateProperty, null, (x, oldValue, newValue) => { x.RenderTemplate = newValue; });
		}
		const string PART_ContentPresenter = "PART_ContentPresenter";
		public ChromeBase() {
			EnableContentPresenterLogic = false;
		}
		protected override void OnContentChanged(object oldContent, object newContent) {
			base.OnContentChanged(oldContent, newContent);
			// Content changes run the virtual Setup, so overrides also react; template changes
			// below only refresh the presenter.
			Setup();
		}
		protected override void OnContentTemplateChanged(System.Windows.DataTemplate oldContentTemplate, System.Windows.DataTemplate newContentTemplate) {
			base.OnContentTemplateChanged(oldContentTemplate, newContentTemplate);
			SetupContentPresenter();
		}
		protected override void OnContentTemplateSelectorChanged(System.Windows.Controls.DataTemplateSelector oldContentTemplateSelector, System.Windows.Controls.DataTemplateSelector newContentTemplateSelector) {
			base.OnContentTemplateSelectorChanged(oldContentTemplateSelector, newContentTemplateSelector);
			SetupContentPresenter();
		}
		protected override void ReleaseContext(FrameworkRenderElementContext context) {
			base.ReleaseContext(context);
			// Clearing the context makes later content or template changes skip the released
			// presenter.
			ContentPresenterContext = null;
		}
		protected override FrameworkRenderElementContext InitializeContext() {
			FrameworkRenderElementContext result = base.InitializeContext();
			// The named element must be a RenderRealContentPresenterContext or the cast throws;
			// Setup right after copies any values set before the template was applied.
			ContentPresenterContext = (RenderRealContentPresenterContext)Namescope.GetElement(PART_ContentPresenter);
			Setup();
			return result;
		}
		protected virtual void Setup() {
			SetupContentPresenter();
		}
		void SetupContentPresenter() {
			ContentPresenter.Do(x => {
				x.Content = Content;
				x.ContentTemplate = ContentTemplate;
				x.ContentTemplateSelector = ContentTemplateSelector;
			});
		}
	}
}
