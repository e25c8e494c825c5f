/*
 * Holds the state for one parse: the catalog view model it works against, which must not be null,
 * plus a settable set of template conflict ids.
 */
using System;
using System.Collections.Generic;
using MELRERO.Core;
using MELRERO.Wsus.Publisher;

namespace SYVIRIO.Controllers.Catalog
{
	public sealed class CatalogParseState
	{
		internal CatalogParseState(CatalogViewModel viewModel)
		{
			Argument.NotNull(viewModel, nameof(viewModel));

			ViewModel = viewModel;
		}

		public ISet<Guid> TemplateConflictIds { get; internal set; }

		public CatalogViewModel ViewModel { get; }
	}
}
