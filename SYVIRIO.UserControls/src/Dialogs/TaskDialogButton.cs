using System;
using System.ComponentModel;

namespace SYVIRIO.UserControls.Dialogs;

/// <summary>
/// Represents a button which can take the same form as a button on a <c>TaskDialog</c>.
/// </summary>
public readonly struct TaskDialogButton : IEquatable<TaskDialogButton>
{
    /// <summary>
    /// Initializes a new instance of the <c>TaskDialogButton</c> struct, which represents a button which can take the same form as a button on a <c>TaskDialog</c>.
    /// </summary>
    /// <param name="buttonId">The <c>ButtonId</c> of the command.</param>
    /// <param name="primaryText">The primary text of the command.</param>
    /// <param name="secondaryText">The secondary text of the command.</param>
    public TaskDialogButton(ButtonId buttonId, [Localizable(true)] string primaryText, [Localizable(true)] string secondaryText)
    {
        this.Id = buttonId;
        // Null captions become empty strings so that the case-insensitive comparisons and hashing
        // always see a string; a null and an empty caption therefore count as equal.
        this.PrimaryText = primaryText ?? string.Empty;
        // The two-argument constructor passes an empty subtitle here, so a button built without
        // one equals a button built with an explicit empty subtitle.
        this.SecondaryText = secondaryText ?? string.Empty;
    }

    /// <summary>
    /// Initializes a new instance of the <c>TaskDialogButton</c> struct, which represents a button which can take the same form as a button on a <c>TaskDialog</c>.
    /// </summary>
    /// <param name="buttonId">The <c>ButtonId</c> of the command.</param>
    /// <param name="primaryText">The primary text of the command.</param>
    public TaskDialogButton(ButtonId buttonId, [Localizable(true)] string primaryText)
        : this(buttonId, primaryText, string.Empty)
    {
    }

    /// <summary>Gets the <c>ButtonId</c> of the command.</summary>
    public ButtonId Id { get; }

    /// <summary>
    /// This caption and the subtitle both take part in equality, ignoring case, so "OK" and "ok"
    /// with the same id count as the same button.
    /// </summary>
    internal string PrimaryText { get; }

    /// <summary>
    /// Any change to how these texts are compared must also be made in GetHashCode, which hashes
    /// them with the same ordinal ignore-case rule so that equal buttons get equal hash codes.
    /// </summary>
    internal string SecondaryText { get; }

    /// <summary>Returns whether a <c>TaskDialogButton</c> equals a second <c>TaskDialogButton</c>.</summary>
    /// <param name="left">The first <c>TaskDialogButton</c>.</param>
    /// <param name="right">The second <c>TaskDialogButton</c> with which to compare the first.</param>
    /// <returns>True if the first <c>TaskDialogButton</c> equals the second.</returns>
    public static bool operator ==(TaskDialogButton left, TaskDialogButton right) => left.Equals(right);

    /// <summary>Returns whether a <c>TaskDialogButton</c> does not equal a second <c>TaskDialogButton</c>.</summary>
    /// <param name="left">The first <c>TaskDialogButton</c>.</param>
    /// <param name="right">The second <c>TaskDialogButton</c> with which to compare the first.</param>
    /// <returns>True if the first <c>TaskDialogButton</c> does not equal the second.</returns>
    public static bool operator !=(TaskDialogButton left, TaskDialogButton right) => !left.Equals(right);

    /// <summary>Determines whether this instance and another <c>TaskDialogButton</c> have the same value.</summary>
    /// <param name="obj">The value to compare to this instance.</param>
    /// <returns>True if obj has the same value as this instance; otherwise, false.</returns>
    public override bool Equals(object? obj)
    {
        // A null reference or any other type fails this pattern, and a boxed button is unboxed
        // into a copy for comparison.
        if (obj is not TaskDialogButton button)
        {
            return false;
        }

        // Delegating to the typed overload keeps both Equals methods and the operators on one
        // rule.
        return this.Equals(button);
    }

    /// <summary>
    /// Calculates the hash code for the <c>TaskDialogButton</c>.
    /// </summary>
    /// <returns>A hash code for this instance.</returns>
    public override int GetHashCode() => this.Id.GetHashCode() ^ StringComparer.OrdinalIgnoreCase.GetHashCode(this.PrimaryText) ^ StringComparer.OrdinalIgnoreCase.GetHashCode(this.SecondaryText);

    /// <summary>Determines whether this instance and another <c>TaskDialogButton</c> have the same value.</summary>
    /// <param name="other">The value to compare to this instance.</param>
    /// <returns>True if other has the same value as this instance; otherwise, false.</returns>
    public bool Equals(TaskDialogButton other) => other.Id == this.Id && string.Equals(other.PrimaryText, this.PrimaryText, StringComparison.OrdinalIgnoreCase) && string.Equals(other.SecondaryText, this.SecondaryText, StringComparison.OrdinalIgnoreCase);
}
