using System.Text;

namespace ObjectStore.xml
{
	/// <summary>
	/// The text buffer that the XML formatters write into.
	/// </summary>
	public class SimpleStringBuilder
	{
		private StringBuilder m_oBuffer = new StringBuilder();

		public SimpleStringBuilder Append(string sText)
		{
			m_oBuffer.Append(sText);
			return this;
		}

		public override string ToString()
		{
			return m_oBuffer.ToString();
		}
	}
}
