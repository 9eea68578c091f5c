namespace GUIEngine
{
	using System;
	using System.Reflection;
	
	/// <summary>
	/// The EventBinder class provides various ways to bind
	/// a event to the desired event handler. This either is
	/// done using some definitions with the BinderAttribute,
	/// which specifies what event gets bound to what control
	/// or by doing a classic binding approach, eg:
	/// theEvent += new EventHandler(methodname);
	/// </summary>
	public class EventBinder
	{		
		/// <summary>
		/// The class only holds static members, so the private constructor keeps it from being
		/// instantiated.
		/// </summary>
		private EventBinder()
		{
		}

		/// <summary>
		/// This bind the attribute to the desired control.
		/// </summary>
		public static bool BindEventByAttribute(object parentObject, object controlToBind, string eventname)
		{
			Type rootType;
			Type ctrlType;
			EventInfo evnt;
			object guicontrol;
			bool bBound;
			BinderAttribute battriubte;

			// Stays false unless some method carries a BinderAttribute whose event name and
			// control Name both match.
			bBound = false;
			battriubte = null;

			if (parentObject == null) return false;
			if (controlToBind == null) return false;

			guicontrol = controlToBind;
			ctrlType = guicontrol.GetType();

			if (ctrlType == null) return false;

			// get the event information
			evnt = ctrlType.GetEvent(eventname);
			if (evnt == null) return false;
			
			// get the method object that should bind the attribute
			// we have to use the System.Object object, because the 
			// forms are derived from that class!
			rootType = parentObject.GetType();
			if (rootType == null) return false;

			// Get all methods, available in the class
			foreach(MethodInfo m in rootType.GetMethods(BindingFlags.Instance | BindingFlags.NonPublic))
			{
				// Passing true also returns attributes inherited from base declarations of the
				// method.
				foreach (Attribute a in m.GetCustomAttributes(true))
				{
					// Typecast the attribute into the desired class
					battriubte = a as BinderAttribute;

					// The control's Name is compared with controlID; a control type without a Name
					// property can never be matched.
					PropertyInfo pinfo = ctrlType.GetProperty("Name");
					if (pinfo != null) 
					{
						object[] idx = null;
						// ToString throws if the Name property returns null.
						string id = pinfo.GetValue(guicontrol, idx).ToString();
				       
						// if the binderattibute is an object of the desired eventtype
						// the post binding can be done (eventhandler object creation)
						if (battriubte != null && battriubte.eventName == eventname && battriubte.controlID == id) 
						{
							// bind the delegate method to the event (dynamicly) 
							Delegate d = Delegate.CreateDelegate(evnt.EventHandlerType, parentObject, m.Name);
							
							// now the eventhandler is available to use and can be bound to the control
							evnt.AddEventHandler(guicontrol, d);

							bBound = true;
							// This only leaves the attribute loop; the outer loop goes on, so
							// several methods carrying the same attribute are all added to the
							// event.
							break;
						}
					}
				}
			}
			ctrlType		= null;
			rootType		= null;
			evnt			= null;
			guicontrol		= null;
			battriubte		= null;

			return bBound;
		}

		/// <summary>
		/// This binds a event to a method specified by the name.
		/// </summary>
		public static bool BindEventByName(object parentObject, object controlToBind, string eventName, string methodName)
		{
			Type           rootType;
			Type           ctrlType;
			EventInfo      evnt;
			object         guicontrol;
			bool           bBound;
			
			bBound = false;
			
			// check params
			if (parentObject == null)									return false;
			if (controlToBind == null)									return false;
			// Null and empty names are rejected before reflection is used.
			if (eventName == "" || eventName == null)					return false; 			
			if (methodName == "" || methodName == null)					return false;

			// get the type object of our control object			
			guicontrol = controlToBind;
			ctrlType = guicontrol.GetType();
			if (ctrlType == null)										return false;
			
			// get the event information
			evnt = ctrlType.GetEvent(eventName);
			if (evnt == null)											return false;
						
			// get the method object that should bind the attribute
			// we have to use the System.Object object, because the 
			// forms are derived from that class!
			rootType = parentObject.GetType();
			if (rootType == null)										return false;

			// Get the method object with binding flags NonPublic!!!!
			MethodInfo m = rootType.GetMethod(methodName, BindingFlags.Instance | BindingFlags.NonPublic);
			
			// bind delegate to the event (dynamicly)
			if (m != null) 
			{
				// Throws if the method signature does not fit the event's delegate type.
				Delegate d = Delegate.CreateDelegate(evnt.EventHandlerType, parentObject, methodName);
				
				// now the eventhandler is available to use and can be bound to the control
				evnt.AddEventHandler(guicontrol, d);	
				
				bBound = true;
			}
			
			ctrlType		= null;
			rootType		= null;
			evnt			= null;
			guicontrol		= null;
		
			return bBound;
		}
		
		/// <summary>
		/// This is the BinderAttribute class, what should be used as the
		/// definition object for the event handler m,ethods.
		/// </summary>
		[System.AttributeUsage(System.AttributeTargets.Method)]
		public class BinderAttribute : System.Attribute
		{
			private string ctrlID;
			private string evntName;

			public string controlID { get { return ctrlID; } set { ctrlID = value; } }
			public string eventName { get { return evntName; } set { evntName = value; } }

			/// <summary>
			/// The BinderAttribute class holds all necessary information's to bind the
			/// event methods to the corresponding controls during post link process. This
			/// ensures, that eventhandlers are only bound to existing controls.
			/// </summary>
			public BinderAttribute(string ControlID, string EventName)
			{
				controlID = ControlID;
				eventName = EventName;				
			}
		}
	}
 }
