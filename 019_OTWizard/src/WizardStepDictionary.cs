namespace OTWizard {
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// The steps of a wizard by name. A name without a step gives null; disposing the dictionary
	/// disposes the steps.
	/// </summary>
	public class WizardStepDictionary : IDisposable {
		private Dictionary<string, IBaseStep> steps = new Dictionary<string, IBaseStep>();

		public IBaseStep this[string name] {
			get {
				IBaseStep step;
				steps.TryGetValue(name, out step);
				return step;
			}
			set { steps[name] = value; }
		}

		public void Remove(string name) {
			steps.Remove(name);
		}

		public WizardStepDictionaryEnumerator GetEnumerator() {
			return new WizardStepDictionaryEnumerator(steps.Values.GetEnumerator());
		}

		public void Dispose() {
			foreach (IBaseStep step in steps.Values) {
				IDisposable disposable = step as IDisposable;
				if (disposable != null)
					disposable.Dispose();
			}
			steps.Clear();
		}

		/// <summary>
		/// Goes through the steps; Value is the current one.
		/// </summary>
		public class WizardStepDictionaryEnumerator {
			private Dictionary<string, IBaseStep>.ValueCollection.Enumerator enumerator;

			internal WizardStepDictionaryEnumerator(Dictionary<string, IBaseStep>.ValueCollection.Enumerator enumerator) {
				this.enumerator = enumerator;
			}

			public bool MoveNext() {
				return enumerator.MoveNext();
			}

			public IBaseStep Value {
				get { return enumerator.Current; }
			}
		}
	}
}
