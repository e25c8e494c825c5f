// Stand-in for DevExpress.Data's criteria filtering (DevExpress.Data.Filtering; outside code that no registry serves),
// written from 014's callers: the scheduler keeps its appointment and time-region filters both as text and as a
// criteria object, and filters its items through a predicate compiled from the criteria. The criteria language:
// properties in brackets ([Subject], [Resource.Caption]), 'text' ('' inside), numbers, #date#, True, False, Null;
// =, <>, <, <=, >, >=, Like ('%' and '_'), Is Null, Is Not Null, In (...), Between (a, b), Not, And, Or, parentheses,
// and the functions Contains, StartsWith, EndsWith, IsNullOrEmpty, Upper, Lower, Len.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DevExpress.Data.Filtering.Helpers;

namespace DevExpress.Data.Filtering {
	public abstract class CriteriaOperator {
		/// <summary>The criteria the text states; null for empty text. Throws CriteriaParserException on text it cannot read.</summary>
		public static CriteriaOperator Parse(string criteria) {
			// Takes only the text: DevExpress also has Parse overloads whose parameter values fill
			// '?' placeholders, and this parser throws CriteriaParserException at a '?'.
			if(string.IsNullOrWhiteSpace(criteria)) return null;
			return new CriteriaParser(criteria).ParseAll();
		}
		/// <summary>As Parse, but null for text that does not parse.</summary>
		public static CriteriaOperator TryParse(string criteria) {
			try { return Parse(criteria); } catch(CriteriaParserException) { return null; }
		}
		internal abstract object Evaluate(object row, CriteriaCompiledContextDescriptor descriptor);
		internal abstract void Write(StringBuilder text);
		public override string ToString() {
			var text = new StringBuilder();
			Write(text);
			return text.ToString();
		}
	}

	public class CriteriaParserException : Exception {
		public CriteriaParserException(string message) : base(message) { }
	}

	public static class CriteriaCompiler {
		/// <summary>A predicate true for the rows the criteria holds for; null for no criteria (every row passes).</summary>
		public static Func<T, bool> ToPredicate<T>(CriteriaOperator criteria, CriteriaCompiledContextDescriptor descriptor) {
			if(ReferenceEquals(criteria, null)) return null;
			return row => criteria.Evaluate(row, descriptor) is bool result && result;
		}
	}

	/// <summary>
	/// Internal here, where DevExpress's OperandProperty and OperandValue are public, so callers
	/// there can build criteria in code instead of parsing text.
	/// </summary>
	sealed class OperandProperty : CriteriaOperator {
		readonly string name;
		public OperandProperty(string name) { this.name = name; }
		internal override object Evaluate(object row, CriteriaCompiledContextDescriptor descriptor) { return descriptor.GetPropertyValue(row, name); }
		internal override void Write(StringBuilder text) { text.Append('[').Append(name).Append(']'); }
	}

	sealed class OperandValue : CriteriaOperator {
		readonly object value;
		public OperandValue(object value) { this.value = value; }
		internal override object Evaluate(object row, CriteriaCompiledContextDescriptor descriptor) { return value; }
		internal override void Write(StringBuilder text) {
			if(value == null) text.Append("Null");
			else if(value is string s) text.Append('\'').Append(s.Replace("'", "''")).Append('\'');
			else if(value is bool b) text.Append(b ? "True" : "False");
			else if(value is DateTime d) text.Append('#').Append(d.ToString(d.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)).Append('#');
			else text.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
		}
	}

	/// <summary>A comparison, Like, Is Null, In, Between or Not, and the functions.</summary>
	sealed class OperatorNode : CriteriaOperator {
		/// <summary>
		/// The operator's kind as text: one class here serves comparisons, Like, Is Null, In,
		/// Between, Not and the functions, which DevExpress spreads over public classes such as
		/// BinaryOperator, InOperator, BetweenOperator, UnaryOperator and FunctionOperator.
		/// </summary>
		readonly string op;
		readonly CriteriaOperator[] operands;
		public OperatorNode(string op, params CriteriaOperator[] operands) { this.op = op; this.operands = operands; }
		internal override object Evaluate(object row, CriteriaCompiledContextDescriptor descriptor) {
			object[] v = operands.Select(o => o.Evaluate(row, descriptor)).ToArray();
			switch(op) {
				case "=": return Values.AreEqual(v[0], v[1]);
				case "<>": return !Values.AreEqual(v[0], v[1]);
				case "<": return Values.Compare(v[0], v[1]) is int lt && lt < 0;
				case "<=": return Values.Compare(v[0], v[1]) is int le && le <= 0;
				case ">": return Values.Compare(v[0], v[1]) is int gt && gt > 0;
				case ">=": return Values.Compare(v[0], v[1]) is int ge && ge >= 0;
				case "Like": return v[0] != null && v[1] != null && Values.Like(v[0].ToString(), v[1].ToString());
				case "Is Null": return v[0] == null;
				case "Not": return !(v[0] is bool b && b);
				case "In": return v.Skip(1).Any(x => Values.AreEqual(v[0], x));
				case "Between": return Values.Compare(v[0], v[1]) is int from && from >= 0 && Values.Compare(v[0], v[2]) is int to && to <= 0;
				case "Contains": return v[0] != null && v[1] != null && v[0].ToString().IndexOf(v[1].ToString(), StringComparison.Ordinal) >= 0;
				case "StartsWith": return v[0] != null && v[1] != null && v[0].ToString().StartsWith(v[1].ToString(), StringComparison.Ordinal);
				case "EndsWith": return v[0] != null && v[1] != null && v[0].ToString().EndsWith(v[1].ToString(), StringComparison.Ordinal);
				case "IsNullOrEmpty": return v[0] == null || v[0].ToString().Length == 0;
				case "Upper": return v[0]?.ToString().ToUpperInvariant();
				case "Lower": return v[0]?.ToString().ToLowerInvariant();
				case "Len": return v[0]?.ToString().Length;
			}
			throw new InvalidOperationException("Unknown criteria operator " + op);
		}
		internal override void Write(StringBuilder text) {
			switch(op) {
				case "Is Null": WriteOperand(text, operands[0]); text.Append(" Is Null"); return;
				case "Not": text.Append("Not "); WriteOperand(text, operands[0]); return;
				case "In":
				case "Between":
					WriteOperand(text, operands[0]);
					text.Append(' ').Append(op).Append(" (");
					WriteList(text, operands.Skip(1));
					text.Append(')');
					return;
			}
			if(CriteriaParser.IsFunction(op)) {
				text.Append(op).Append('(');
				WriteList(text, operands);
				text.Append(')');
				return;
			}
			WriteOperand(text, operands[0]);
			text.Append(' ').Append(op).Append(' ');
			WriteOperand(text, operands[1]);
		}
		static void WriteList(StringBuilder text, IEnumerable<CriteriaOperator> items) {
			bool first = true;
			foreach(var item in items) {
				if(!first) text.Append(", ");
				item.Write(text);
				first = false;
			}
		}
		internal static void WriteOperand(StringBuilder text, CriteriaOperator operand) {
			bool nested = operand is GroupNode || (operand is OperatorNode node && !CriteriaParser.IsFunction(node.op));
			if(nested) text.Append('(');
			operand.Write(text);
			if(nested) text.Append(')');
		}
	}

	/// <summary>Operands joined by And or Or.</summary>
	sealed class GroupNode : CriteriaOperator {
		readonly bool isAnd;
		readonly List<CriteriaOperator> operands;
		public GroupNode(bool isAnd, List<CriteriaOperator> operands) { this.isAnd = isAnd; this.operands = operands; }
		internal override object Evaluate(object row, CriteriaCompiledContextDescriptor descriptor) {
			foreach(var operand in operands) {
				bool value = operand.Evaluate(row, descriptor) is bool b && b;
				if(value != isAnd) return value;
			}
			return isAnd;
		}
		internal override void Write(StringBuilder text) {
			for(int i = 0; i < operands.Count; i++) {
				if(i > 0) text.Append(isAnd ? " And " : " Or ");
				OperatorNode.WriteOperand(text, operands[i]);
			}
		}
	}

	static class Values {
		static bool IsNumber(object value) {
			return value is byte || value is sbyte || value is short || value is ushort || value is int || value is uint || value is long
				|| value is ulong || value is float || value is double || value is decimal;
		}
		/// <summary>Brings an enum to its name against text and to its number against a number.</summary>
		static void Align(ref object a, ref object b) {
			if(a is Enum && b is string) a = a.ToString();
			else if(a is Enum && IsNumber(b)) a = Convert.ToInt64(a, CultureInfo.InvariantCulture);
			if(b is Enum && a is string) b = b.ToString();
			else if(b is Enum && IsNumber(a)) b = Convert.ToInt64(b, CultureInfo.InvariantCulture);
		}
		public static bool AreEqual(object a, object b) {
			if(a == null || b == null) return a == null && b == null;
			return Compare(a, b) is int c ? c == 0 : a.Equals(b);
		}
		/// <summary>The order of two values of one kind (numbers, dates, text, ...); null where they do not compare.</summary>
		public static int? Compare(object a, object b) {
			if(a == null || b == null) return null;
			Align(ref a, ref b);
			if(IsNumber(a) && IsNumber(b)) return Convert.ToDecimal(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(b, CultureInfo.InvariantCulture));
			if(a is string sa && b is string sb) return string.CompareOrdinal(sa, sb);
			if(a.GetType() == b.GetType() && a is IComparable comparable) return comparable.CompareTo(b);
			return null;
		}
		public static bool Like(string value, string pattern) {
			string regex = "^" + Regex.Escape(pattern).Replace("%", ".*").Replace("_", ".") + "$";
			return Regex.IsMatch(value, regex, RegexOptions.Singleline);
		}
	}

	/// <summary>Reads the criteria text by recursive descent: Or over And over Not over a comparison over an operand.</summary>
	sealed class CriteriaParser {
		/// <summary>
		/// Only these seven functions are read; text using DevExpress's other functions (Iif, Trim,
		/// Substring, Now and more), its arithmetic operators (+, -, *, /) or aggregates over
		/// collections throws CriteriaParserException here, where DevExpress parses it.
		/// </summary>
		static readonly string[] Functions = { "Contains", "StartsWith", "EndsWith", "IsNullOrEmpty", "Upper", "Lower", "Len" };
		public static bool IsFunction(string name) { return Functions.Contains(name); }
		readonly string text;
		int position;
		public CriteriaParser(string text) { this.text = text; }

		public CriteriaOperator ParseAll() {
			CriteriaOperator result = ParseOr();
			SkipSpaces();
			if(position < text.Length) throw Error("Unexpected '" + text.Substring(position) + "'");
			return result;
		}
		CriteriaParserException Error(string message) { return new CriteriaParserException(message + " at " + position + " in: " + text); }
		void SkipSpaces() { while(position < text.Length && char.IsWhiteSpace(text[position])) position++; }
		bool TryWord(string word) {
			SkipSpaces();
			if(string.Compare(text, position, word, 0, word.Length, StringComparison.OrdinalIgnoreCase) != 0) return false;
			int end = position + word.Length;
			if(char.IsLetter(word[word.Length - 1]) && end < text.Length && (char.IsLetterOrDigit(text[end]) || text[end] == '_')) return false;
			position = end;
			return true;
		}
		void Expect(string word) { if(!TryWord(word)) throw Error("'" + word + "' expected"); }

		CriteriaOperator ParseOr() { return ParseGroup(false); }
		CriteriaOperator ParseGroup(bool isAnd) {
			var operands = new List<CriteriaOperator> { isAnd ? ParseNot() : ParseGroup(true) };
			while(isAnd ? (TryWord("And") || TryWord("&&")) : (TryWord("Or") || TryWord("||")))
				operands.Add(isAnd ? ParseNot() : ParseGroup(true));
			return operands.Count == 1 ? operands[0] : new GroupNode(isAnd, operands);
		}
		CriteriaOperator ParseNot() {
			if(TryWord("Not") || TryWord("!")) return new OperatorNode("Not", ParseNot());
			return ParseComparison();
		}
		CriteriaOperator ParseComparison() {
			CriteriaOperator left = ParseOperand();
			foreach(string op in new[] { "<>", "!=", "<=", ">=", "==", "=", "<", ">" }) {
				if(TryWord(op)) return new OperatorNode(op == "!=" ? "<>" : op == "==" ? "=" : op, left, ParseOperand());
			}
			if(TryWord("Like")) return new OperatorNode("Like", left, ParseOperand());
			if(TryWord("Is")) {
				bool not = TryWord("Not");
				Expect("Null");
				var isNull = new OperatorNode("Is Null", left);
				return not ? new OperatorNode("Not", isNull) : (CriteriaOperator)isNull;
			}
			if(TryWord("In")) return new OperatorNode("In", new[] { left }.Concat(ParseList()).ToArray());
			if(TryWord("Between")) {
				List<CriteriaOperator> bounds = ParseList();
				if(bounds.Count != 2) throw Error("Between takes two bounds");
				return new OperatorNode("Between", left, bounds[0], bounds[1]);
			}
			return left;
		}
		List<CriteriaOperator> ParseList() {
			Expect("(");
			var items = new List<CriteriaOperator>();
			if(TryWord(")")) return items;
			do items.Add(ParseOr()); while(TryWord(","));
			Expect(")");
			return items;
		}
		CriteriaOperator ParseOperand() {
			SkipSpaces();
			if(position >= text.Length) throw Error("Operand expected");
			char c = text[position];
			if(c == '(') {
				position++;
				CriteriaOperator inner = ParseOr();
				Expect(")");
				return inner;
			}
			if(c == '[') {
				int end = text.IndexOf(']', position);
				if(end < 0) throw Error("']' expected");
				string name = text.Substring(position + 1, end - position - 1);
				position = end + 1;
				return new OperandProperty(name);
			}
			if(c == '\'') return new OperandValue(ReadQuoted());
			if(c == '#') {
				int end = text.IndexOf('#', position + 1);
				if(end < 0) throw Error("'#' expected");
				string date = text.Substring(position + 1, end - position - 1);
				position = end + 1;
				if(!DateTime.TryParse(date, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime value)) throw Error("Not a date: " + date);
				return new OperandValue(value);
			}
			if(char.IsDigit(c) || c == '-' || c == '.') return new OperandValue(ReadNumber());
			if(TryWord("True")) return new OperandValue(true);
			if(TryWord("False")) return new OperandValue(false);
			if(TryWord("Null")) return new OperandValue(null);
			foreach(string function in Functions) {
				if(TryWord(function)) return new OperatorNode(function, ParseList().ToArray());
			}
			throw Error("Operand expected");
		}
		string ReadQuoted() {
			var value = new StringBuilder();
			position++;
			while(true) {
				if(position >= text.Length) throw Error("Closing quote expected");
				char c = text[position++];
				if(c == '\'') {
					if(position < text.Length && text[position] == '\'') { value.Append('\''); position++; continue; }
					return value.ToString();
				}
				value.Append(c);
			}
		}
		object ReadNumber() {
			int start = position;
			if(text[position] == '-') position++;
			while(position < text.Length && (char.IsDigit(text[position]) || text[position] == '.')) position++;
			string number = text.Substring(start, position - start);
			if(int.TryParse(number, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out int i)) return i;
			if(long.TryParse(number, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out long l)) return l;
			if(decimal.TryParse(number, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal d)) return d;
			throw Error("Not a number: " + number);
		}
	}

}

namespace DevExpress.Data.Filtering.Helpers {
	public abstract class CriteriaCompiledContextDescriptor {
		/// <summary>The value of the property path (dot-separated) on the row; null where a step is null.</summary>
		public abstract object GetPropertyValue(object row, string propertyPath);
	}

	/// <summary>Reads the properties of rows of one type, through public properties at each step of a path.</summary>
	public class CriteriaCompiledContextDescriptorTyped : CriteriaCompiledContextDescriptor {
		public CriteriaCompiledContextDescriptorTyped(Type rowType) { RowType = rowType; }
		public Type RowType { get; }
		public override object GetPropertyValue(object row, string propertyPath) {
			object value = row;
			foreach(string name in propertyPath.Split('.')) {
				if(value == null) return null;
				var property = value.GetType().GetProperty(name);
				if(property == null) throw new InvalidOperationException("No property " + name + " on " + value.GetType().Name);
				value = property.GetValue(value, null);
			}
			return value;
		}
	}
}
