// Stand-in for the Easy Feedback asset's board and dropdowns: only UpdateValues(language), which relabels the
// dropdown's own options in that language (1 Finnish, 3 Swedish, else English).
using UnityEngine;

namespace EasyFeedback
{
	public class FeedbackBoard : MonoBehaviour
	{
	}

	public abstract class LanguageDropdown : MonoBehaviour
	{
		public string[] options;
		protected string[][] labels;

		public void UpdateValues(int iLanguage)
		{
			options = labels[1 == iLanguage ? 0 : (3 == iLanguage ? 2 : 1)];
		}
	}

	public class PriorityDropdown : LanguageDropdown
	{
		public PriorityDropdown()
		{
			labels = new[] { new[] { "Matala", "Normaali", "Korkea" }, new[] { "Low", "Normal", "High" }, new[] { "Låg", "Normal", "Hög" } };
		}
	}

	public class CategoryDropdown : LanguageDropdown
	{
		public CategoryDropdown()
		{
			labels = new[] { new[] { "Virhe", "Ehdotus", "Muu" }, new[] { "Bug", "Suggestion", "Other" }, new[] { "Fel", "Förslag", "Annat" } };
		}
	}
}
