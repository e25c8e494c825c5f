/*
 * Holds a RequiredAction value that is set once in the constructor and exposed read-only.
 */
using System;
using MELRERO.Core;
using Microsoft.UpdateServices.Administration;

namespace MELRERO.Wsus.Publisher
{
  public sealed class STContentDerivedAction
  {
    private readonly RequiredAction _action;

    public STContentDerivedAction(RequiredAction action)
    {
      _action = action;
    }

    public RequiredAction Action => _action;
  }
}
