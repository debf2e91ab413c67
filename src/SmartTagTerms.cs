using System.Collections.Generic;

namespace LandeFen
{
	/// <summary>
	/// An ordered collection of smart tag terms.
	/// </summary>
	class SmartTagTerms
	{
		private List<SmartTagTerm> _terms = new List<SmartTagTerm>();

		internal int Count
		{
			get { return _terms.Count; }
		}

		internal SmartTagTerm Item(int index)
		{
			return _terms[index];
		}

		internal void Add(SmartTagTerm term)
		{
			_terms.Add(term);
		}

		internal void Clear()
		{
			_terms.Clear();
		}
	}
}
