using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GUIEngine.WorkBench;
using GUIEngine.WorkBench.MenuContainer;
using GUIEngine.WorkBench.ControlContainer;
using GUIEngine.WorkBench.DocumentContainer;


namespace GUIEngine.WorkBench
{
	/// <summary>
	/// Clase de implementación del IWorkBench
	/// </summary>
	public class ClWorkBench : GUIEngine.WorkBench.IWorkBench
	{
		//Descriptor del contenedor principal
		IntPtr mainContainerHandle = IntPtr.Zero;		

		//Nombre del contexto que se ha mostrado en último lugar
		string foregroundContext = string.Empty;
		//Nombre del contexto que se ha mostrado anteriormente
		string previousContext = string.Empty;
		//Nombre del contexto que se va a mostrar cuando termine el ciclo
		string contextGoingToShow = string.Empty;
		//Esta propiedad define si la barra de estado se mostrará o no cuando se bloquee la actualización de componentes visuales
		//mostrando inforación sobre lo que se está haciendo
		bool showStatusOnUpdate = false;
		//Contenedores de menús, controles y documentos
		GUIEngine.WorkBench.MenuContainer.ClMenuContainer menuContainer;
		GUIEngine.WorkBench.ControlContainer.ClControlContainer controlContainer;
		GUIEngine.WorkBench.DocumentContainer.ClDocumentContainer documentContainer;
		//Estado de bloqueo de la actualización de componentes visuales
		bool updating;
		//Elemento que congela el formulario principal durante las actualizaciones
		FormFreezer formFreezer;
		//Formulario principal de la aplicación
		Form MainForm;
		//Cursor anterior al bloqueo
		Cursor oldCurs;
		//Lista de contextos que ya han sido cargados
		List<string> loadedContexts = new List<string>();

		public event EventShowHideContentDelegate OnShowContext;
		public event EventShowHideContentDelegate BeforeShowContext;
		public event EventShowHideContentDelegate OnHideContext;
		public event EventShowHideContentDelegate BeforeHideContext;
		public event EventContentDelegate AfterShowContext;
		public event EventContentDelegate PreBeforeShowContext;
				
        #region Métodos importados
        //Método importado para el bloqueo y desbloqueo de ventanas en formato nativo
        [DllImport("user32.dll")]
		private static extern bool LockWindowUpdate(long windowHandle);
        #endregion
        
        #region Miembros IWorkBench

        /// <summary>
		/// Constructor de la clase principal de entorno
		/// </summary>
		/// <param name="mainForm">Elemento que tiene el foco principal de la ventana de la aplicación.</param>
		public ClWorkBench (Object mainForm) 
		{
            // The argument must be a Form or null; anything else throws InvalidCastException here.
            // With null, no FormFreezer is created and LockFromUpdate later creates one.
            MainForm = (Form)mainForm;
			// The fields are always null at this point, so each container is always created; the
			// checks only matter if initialisation moves.
			if (this.menuContainer == null)
			{
				this.menuContainer = new GUIEngine.WorkBench.MenuContainer.ClMenuContainer();
			}
			if (this.controlContainer == null)
			{
				this.controlContainer = new GUIEngine.WorkBench.ControlContainer.ClControlContainer();
			}
			if (this.documentContainer == null)
			{
				//Se crea el documentContainer indicándole cuál será la referencia al ControlContainer
				//que se encargará de mostrar el contenido de los Resultset y los Schema
                this.documentContainer = new GUIEngine.WorkBench.DocumentContainer.ClDocumentContainer (this.controlContainer);
			}
            if (this.MainForm != null && this.formFreezer == null)
            {
                this.formFreezer = new FormFreezer(MainForm, false);
            }
            
        }
		/// <summary>
		/// Retorna una referencia al formulario principal
		/// </summary>
		public object IDEMainForm
		{
			get { return this.MainForm; }
		}
		/// <summary>
		/// Retorna una referencia al contenedor de menú
		/// </summary>
		public IMenuContainer MenuContainer
		{
			get { return this.menuContainer; }
		}
		/// <summary>
		/// Retorna una referencia al contenedor de controles
		/// </summary>
		public IControlContainer ControlContainer
		{
			get { return this.controlContainer; }
		}
		/// <summary>
		/// Retorna una refrencia al contenedor de documentos
		/// </summary>
		public IDocumentContainer DocumentContainer
		{
			get { return this.documentContainer; }
		}
		/// <summary>
		/// Retorna el estado de bloqueo en la actualización de componentes visuales 
		/// </summary>
		public bool Updating
		{
			get { return updating; }
		}
		/// <summary>
		/// Obtiene o establece la definición de si la barra de estado mostrará o no la información por defecto cuando se bloquee la actualización de componentes vuales
		/// </summary>
		public bool ShowStatusBarOnUpdateDefault
		{
			get {return showStatusOnUpdate;}
			set {showStatusOnUpdate = value;}
		}
		/// <summary>
		/// Retorna información sobre el ControlContainer
		/// </summary>
		public IControlContainer Controls
		{
			get {return controlContainer;}
		}
		/// <summary>
		/// Retorna el nombre del contexto que está actualmente en primer plano en el IDE.
		/// En el caso de no existir se retornará una cadena vacía
		/// </summary>
		public string ForegroundContext
		{
			get { return this.foregroundContext; }
		}
		/// <summary>
		/// Retorna el nombre del contexto que se encontraba en primer plano antes del actual
		/// en el caso de no haberlo se retornará una cadena vacía
		/// </summary>
		public string PreviousContext
		{
			get { return this.previousContext; }
		}
		/// <summary>
		/// Retorna el nombre del contexto que se va a mostrar en primer plano cuando acabe el cilo actual
		/// en caso de no haberlo se retornará una cadena vacía
		/// </summary>
		public string ContextGoingToShow
		{
			get {return this.contextGoingToShow;}
		}
		/// <summary>
		/// Retorna una lista con los elementos existenten en el workbench
		/// </summary>
		public List <string> Contexts
		{
			get 
			{
				// Contexts are merged in menu, control, document order with duplicates dropped, so
				// "A" in both menus and documents appears once. Matching is case-sensitive here,
				// unlike the comparison in Show.
				List <String> result = new List<String>();
				List <String> itemList = new List <String>();
				//Obtengo los items del MenuContainer
				if (this.menuContainer != null)
				{
					itemList = this.menuContainer.Contexts();
					foreach (String item in itemList)
					{
						if (!result.Contains(item))
						{
							result.Add (item);
						}
					}
				}
				//Obtengo los items del ControlContainer
				if (this.controlContainer != null)
				{
					itemList = this.controlContainer.Contexts;
					foreach (String item in this.controlContainer.Contexts)
					{
						if (!result.Contains(item))
						{
							result.Add (item);
						}
					}
				}
				//Obtengo los items del DocumentContainer
				if (this.documentContainer != null)
				{
					itemList = this.documentContainer.Contexts;
					foreach (String item in this.documentContainer.Contexts)
					{
						if (!result.Contains(item))
						{
							result.Add (item);
						}
					}
				}
				return result;
			}
		}
		/// <summary>
		/// Mostrará el elemento indicado por parámetro y cerrará todos los documentos que estuvieran abiertos
		/// </summary>
		/// <param name="context">Cadena que representa el nombre del elemento que se desea mostrar</param>
		public void Show (String context)
		{
			Show (context, true, false);
		}
		/// <summary>
		/// Mostrará el elemento indicado por parámetro cerrando o no los documentos existentes en función
		/// del valor del parámetro closeDocuments
		/// </summary>
		/// <param name="context">Cadena que representa el nombre del elemento que se desea mostrar</param>
		/// <param name="closeDocuments">Boleano que define si se cierran los documentos existentes o no al hacer el cambio de contexto</param>
		public void Show (String context, Boolean closeDocuments)
		{
			Show (context, closeDocuments, false);
		}
		/// <summary>
		/// Mostrará el elemento indicado por parámetro cerrando o no los documentos existentes en función
		/// del valor del parámetro closeDocuments
		/// </summary>
		/// <param name="context">Cadena que representa el nombre del elemento que se desea mostrar</param>
		/// <param name="closeDocuments">Boleano que define si se cierran los documentos existentes o no al hacer el cambio de contexto</param>
		/// <param name="forceReload">Boolena que indica si se debe forzar la recarga de los componentes que intervienen en el workbench.</param>
		public void Show (String context, Boolean closeDocuments, bool forceReload)
		{
			// Se consulta si la ventana del analizador de mensajes está visible y se avisa de que se va a mostrar el contexto
			bool solutionMessageParserVisible = controlContainer.IsItemVisible("SolutionManager.MessageParser");
			if (PreBeforeShowContext != null)
                PreBeforeShowContext(this, context);

            //Se actualiza la lista de contextos actuales
            List <String> actualContexts = this.Contexts;
			
            // The focus moves before layouts are saved and contexts hidden.
            this.ControlContainer.Focus();
			//Si se cambia de contexto se guardan sus valores de configuración
			if (this.foregroundContext != String.Empty)
			{
				// The outgoing layout is saved before any hiding, because hiding changes what
				// SaveLayout would record. Nothing is saved on the first switch, while
				// foregroundContext is still empty.
				this.DocumentContainer.SaveLayout (this.foregroundContext);
				this.MenuContainer.SaveLayout (this.foregroundContext);
			}
			//Si se cambia de contexto se ocultan todos los contextos actuales
			//donde contexto es diferente del que se está mostrando
			if (!forceReload)
			{
				// Every other context is hidden, "GLOBAL" included, and is shown again just below.
				// The comparison ignores case, so "Editor" and "editor" count as the same context
				// and are not hidden.
				foreach (String actualContext in actualContexts)
				{
					if (!actualContext.Equals (context, StringComparison.InvariantCultureIgnoreCase))
					{
						// foregroundContext still holds the outgoing context at this point, so its
						// containers are told it was the foreground one.
						this.SetState (actualContext, false, closeDocuments, false);
					}
				}
			}
			// This is set before any SetState call that shows something, so Show handlers can read
			// the target context through ContextGoingToShow.
			this.contextGoingToShow = context;
			//Mostramos los elementos globales (se hace antes de mostrar los nodos de context para que
			//se refresque su contenido.
			if (!forceReload)
			{
				// GLOBAL is shown before the requested context so that its content is refreshed
				// first. With forceReload, nothing is hidden or re-shown globally; only the
				// requested context reloads.
				this.SetState("GLOBAL", true, closeDocuments, false);
			}

			this.SetState (context, true, closeDocuments, forceReload);

			// Documents are loaded only when the old ones were closed. Otherwise the open
			// documents stay as they are.
			if(closeDocuments)
            {
				//Se cargan los documentos del nuevo contexto
				this.DocumentContainer.LoadLayout (context);
			}
						
			// The previous and foreground contexts are updated only after the show completes, so
			// handlers fired during the switch still see the old ForegroundContext.
			this.previousContext = this.foregroundContext;
			this.foregroundContext = context;

            //Si el contexto no había sido inicializado antes, se muestran los documentos globales
            if (!loadedContexts.Contains(context))
            {
                // Global documents are shown only the first time a name is shown. The list is
                // case-sensitive, so "A" and "a" each count as a first show.
                this.DocumentContainer.ShowGlobalDocs();
                //Se añade el contexto a la lista de cargados
                loadedContexts.Add(context);
            }
			
            if (AfterShowContext != null)
                AfterShowContext(this, context);
        }
		/// <summary>
		/// Implementación de la interfaz IWorkBench para mostrar todos los elementos de los contextos indicados
		/// </summary>
		/// <param name="contextList">Lista de nombres de los elementos que se desean mostrar</param>
		public void Show(string [] contextList)
		{
			//Ocultamos todos los elementos de cada uno de los contextos
			List <String> actualContexts = this.Contexts;
			foreach (String actualContext in  actualContexts)
			{
				// "GLOBAL" is matched case-sensitively here and stays visible. Only the foreground
				// context has its layout saved before hiding.
				if (!actualContext.Equals("GLOBAL")) 
				{
					if (actualContext == this.foregroundContext)
					{
						this.DocumentContainer.SaveLayout (actualContext);
						this.MenuContainer.SaveLayout (actualContext);
					}
					this.SetState (actualContext, false);
			   }
			}
			//Se muestran los contextos indicados por parámetro
			foreach (String context in contextList)
			{
				// Each listed context becomes the foreground in turn, so the last one in the array
				// ends up as ForegroundContext. An empty array leaves everything hidden and the
				// fields unchanged.
				this.DocumentContainer.LoadLayout (context);
				this.SetState(context, true);
				this.previousContext = this.foregroundContext;
				this.foregroundContext = context;
			}

		}
		/// <summary>
		/// Ocultará todos los componentes del contexto indicado por parámetro
		/// </summary>
		/// <param name="context">Cadena que indica el nombre del contexto que se desea ocultar</param>
		public void Hide (String context)
		{
			if (context == this.foregroundContext)
			{
				this.MenuContainer.SaveLayout (context);
				this.DocumentContainer.SaveLayout (context);
			}
			// ContextGoingToShow is set to the context being hidden, and foregroundContext is left
			// unchanged.
			this.contextGoingToShow = context;
			this.SetState (context, false);
		}
		/// <summary>
		/// Implementación de la interfaz IWorkBench para ocultar todos los contenidos de la lista de contextos
		/// </summary>
		/// <param name="contextList">Lista de nombres de elementos que se desean ocultar</param>
		public void Hide(string [] contextList)
		{
			//Mostramos todos los elementos de cada uno de los contextos
			List <String> actualContexts = this.Contexts;
			foreach (String actualContext in  actualContexts)
			{
				if (!actualContext.Equals("GLOBAL")) 
				{
					// Each context is shown before the layout is saved, so the saved layout is the
					// fully shown one.
					this.SetState (actualContext, true);
					if (actualContext == this.foregroundContext)
					{
						this.DocumentContainer.SaveLayout (actualContext);
						this.MenuContainer.SaveLayout (actualContext);
					}
			   }
			}
			//Ocultamos los contextos indicados por parámetro
			foreach (String context in contextList)
			{
				this.SetState(context, false);
			}

		}
		/// <summary>
		/// Mostrará u ocultará el contexto indicado por parámetro
		/// </summary>
		/// <param name="context">Cadena que indica el nombre del contexto a ocultar o mostrar</param>
		public void SetState (String context, bool state)
		{
            // The public overload always closes documents and never forces a reload.
            SetState(context, state, true, false);
        }
  
        /// <summary>
		/// Mostrará u ocultará el contexto indicado por parámetro
		/// </summary>
		/// <param name="context">Cadena que indica el nombre del contexto a ocultar o mostrar</param>
        /// <param name="closeDocuments">Boleano que definirá si los documentos actuales se cierran o no</param>
		/// <param name="forceReload">Boolena que indica si se debe forzar la recarga de los componentes que intervienen en el workbench.</param>
		private void SetState(string context, bool state, bool closeDocuments, bool forceReload)
        {
			// Before/On events are never raised for "GLOBAL". On show the order is menus,
			// controls, documents; on hide it is documents, controls, menus.
			if (state)
			{
				//Mostramos los componentes del contexto indicado
				if (this.BeforeShowContext != null && context != "GLOBAL")
				{
					String[] contexts = new string[] { context };
					BeforeShowContext(this, contexts, state);
				}
				if (this.menuContainer != null)
				{
					this.menuContainer.Show(context, false);
				}
				//Mostramos los componentes del contexto
                if (context != "GLOBAL" && this.controlContainer != null)
				{
					// GLOBAL has no controls shown here. controlContainer.Show is the only step
					// that receives forceReload.
					this.controlContainer.Show(context, false, forceReload);
				}
				if (this.documentContainer != null)
				{
					// With closeDocuments false, documents are neither shown nor hidden, so open
					// documents survive the switch.
					if (closeDocuments)
						this.documentContainer.Show (context, false);
				}
				if (this.OnShowContext != null && context != "GLOBAL")
				{
					String[] contexts = new string[] { context };
					OnShowContext(this, contexts, state);
				}
			}
			else
			{
				//Se ocultan los componentes del contexto indicado
				if (this.BeforeHideContext != null && context != "GLOBAL")
				{
					String[] contexts = new string[] { context };
					BeforeHideContext(this, contexts, state);
				}
				if (this.documentContainer != null)
				{
					if (closeDocuments)
						this.documentContainer.Hide (context, context == this.foregroundContext);
				}
				if (context != "GLOBAL")
				{
					if (this.controlContainer != null)
					{
						this.controlContainer.Hide (context, context == this.foregroundContext);
					}
					if (this.menuContainer != null)
					{
						this.menuContainer.Hide (context, context == this.foregroundContext);
					}
					if (this.OnHideContext != null)
					{
						String[] contexts = new string[] { context };
						OnHideContext(this, contexts, state);
					}
				}
			}
		}
		/// <summary>
		/// Asigna año un elemento la propiedad MainContainerHandle
		/// </summary>
		/// <param name="handle">Valor de descriptor de contención principal</param>
		public void SetMainContainerHandle (IntPtr handle)
		{
			this.mainContainerHandle = handle;
		}
		/// <summary>
		/// Bloqueo la actualización de componentes visuales
		/// </summary>
		public void LockFromUpdate ()
		{
			LockFromUpdate (showStatusOnUpdate);
		}
		/// <summary>
		/// Bloqueo la actualización de componentes visuales y determino si se actualiza o no la barra de estado con la inforamción de lo que se está haciendo
		/// </summary>
		/// <param name="showStatusBar">Boleano que define si se mostrará o no la barra de estado con la información de lo que se está haciendo</param>
		public void LockFromUpdate (bool showStatusBar)
		{
			int statusBarHeight = 0;

			this.updating = true;
			//Guardo el cursor anterior
			this.oldCurs = MainForm.Cursor;
            //Cambio el cursor al estilo de espera
			MainForm.Cursor= Cursors.WaitCursor;
			// This covers a workbench built with a null form, but MainForm.Cursor above has
			// already been used by this point.
			if (this.formFreezer == null)
			{
				this.formFreezer = new FormFreezer(MainForm, false);
			}
			//Obtengo el alto de la barra de estado
			if (showStatusBar)
			{
				// The height of the first StatusStrip item is passed to Freeze, presumably so that
				// strip stays visible; it is 0 when no strip is found or showStatusBar is false.
				foreach (IControlItem item in this.ControlContainer.Controls)
				{
					if (item is IControlItem_StatusStrip)
					{
						statusBarHeight = ((item as IControlItem_StatusStrip).StatusStripControl as Control).Height;
						break;
					}
				}
			}
			this.formFreezer.Freeze(statusBarHeight);
            MainForm.SuspendLayout();
		}
		/// <summary>
		/// Desbloqueo la actualización de componentes visuales
		/// </summary>
		public void UnLockFromUpdate ()
		{
			UnLockFromUpdate(false);
		}

		public void UnLockFromUpdate(bool force)
		{
			// updating becomes false on the first unlock even if the freezer is still frozen from
			// an outer lock.
			this.updating = false;
		    MainForm.ResumeLayout();
			this.formFreezer.Unfreeze(force);
		    // The cursor is restored only once the freezer reports it is no longer frozen, so
		    // inner unlocks leave the wait cursor in place.
		    if(!formFreezer.IsFrozen)
		    {
                //Si el cursor estaba en un estado distinto del de espera, se restaura al estilo anterior
                if (oldCurs != Cursors.WaitCursor)
                {
                    MainForm.Cursor = this.oldCurs;
                }
                else
                {
                    MainForm.Cursor = Cursors.Arrow;
                }
            }
		}

		#region Métodos no implementados
		/// <summary>
		/// Implementación de la interfaz IWorkBench para cargar el layout de un contexto y mostrarlo
		/// En desuso. Se utiliza showGlobalDocs al hacer el Show del contexto
		/// </summary>
		public void LoadLayout () {}
		/// <summary>
		/// Implementación de la Interfaz IWorkBench para guardar el layout del contexto actual
		/// En desuso. Se utiliza showGlobalDocs al hacer el Show del contexto
		/// </summary>
		public void SaveLayout () {}
        #endregion
        /// <summary>
        /// Refresca los elementos del entorno IDE
        /// </summary>
        public void RefreshIDE()
        {
			if (this.menuContainer != null)
			{
				this.menuContainer.RefreshIDE();
			}
			if (this.controlContainer != null)
			{
				this.controlContainer.RefreshIDE();
			}
			if (this.documentContainer != null)
			{
				this.documentContainer.RefreshIDE();
			}
        }
		/// <summary>
		/// Implementación de la Interfaz IWorkBench para cerrar todos los elementos que incluye el WorkBench
		/// </summary>
		public void Dispose ()
		{
			//Primero ocultamos todos los objetos
            this.Hide(this.foregroundContext);
			//Luego cerramos los contenedores
			if (this.menuContainer != null)
			{
				this.menuContainer.Dispose();
			}
			if (this.controlContainer != null)
			{
				this.controlContainer.Dispose();
			}
			if (this.documentContainer != null)
			{
				this.documentContainer.Dispose();
			}
        }
        #endregion
    }
}
