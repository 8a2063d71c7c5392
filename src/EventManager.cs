using System;
using System.Windows.Forms;

namespace IXVOTIX
{
    /// <summary>
    /// Interface para comunicação entre classes desacopladas.
    /// </summary>
    public static class EventManager
    {
        #region Public Properties

        /// <summary>
        /// Gerenciador de sinais.
        /// </summary>
        public static AppSignalManager SignalManager
        {
            // Assigning this property only adds subscriptions; there is no getter and no stored
            // reference. Each assignment subscribes again, so assigning the same signal manager
            // twice makes every measurement event reach subscribers twice. A null value throws at
            // the first subscription.
            set
            {
                // Incremento de consumidores.
                value.MeasurementStart += SignalManager_MeasurementStart;
                // Stop, Fail and Start are separate events, so a subscriber that tracks capture
                // state must listen to all three. Nothing here enforces that Stop or Fail follows
                // a Start.
                value.MeasurementStop += SignalManager_MeasurementStop;
                value.MeasurementFail += SignalManager_MeasurementFail;
                // Measurement data is forwarded with the same event args instance. Every
                // subscriber sees the same object, so one subscriber that changes it affects the
                // ones after it.
                value.MeasurementData += SignalManager_MeasurementData;
                // Device changes come only from the signal manager that was assigned. Nothing here
                // asks for the current device, so a subscriber that attaches late sees only later
                // changes.
                value.DeviceChanged += SignalManager_DeviceChanged;
            }
        }

        /// <summary>
        /// Gerenciador dos atalhos.
        /// </summary>
        public static AppMainForm MainForm
        {
            // Same rule as the other setters: each assignment adds one more subscription, and
            // nothing here unsubscribes. Assign the main form once, and never with null.
            set
            {
                // Incremento de consumidores.
                value.KeyCommand += MainForm_KeyCommand;
                // Preference changes carry plain EventArgs. Subscribers must read the new
                // preferences from wherever the form keeps them; nothing is carried here.
                value.PreferencesChanged += MainForm_PreferencesChanged;
            }
        }

        /// <summary>
        /// Menu principal.
        /// </summary>
        public static AppMenuStrip MainMenu
        {
            // Each menu assignment adds one more subscription per click event. A second assignment
            // of the same menu doubles every click.
            set
            {
                // Incremento de consumidores.
                value.FileClick += MainMenu_FileClick;
                // Every menu click goes to its own static event. Subscribers tell items apart only
                // through the event they joined and the sender.
                value.ModesClick += MainMenu_ModesClick;
                value.AutomotiveClick += MainMenu_AutomotiveClick;
                value.DemoClick += MainMenu_DemoClick;
                value.PreferencesClick += MainMenu_PreferencesClick;
                value.HelpClick += MainMenu_HelpClick;
            }
        }

        /// <summary>
        /// Painel gráfico do twoScopes.
        /// </summary>
        public static PanelGraphicsOscilloscope2Ch PanelGraphicsOscilloscope2Ch
        {
            // The 2Ch, 4Ch and Demo oscilloscope graphics panels all feed the same forwarding
            // method. Their trigger changes arrive on one event, and subscribers must use the
            // sender to tell which panel changed.
            set
            {
                // Incremento de consumidores.
                value.TriggerChanged += PanelGraphicsOscilloscope_TriggerChanged;
            }
        }

        /// <summary>
        /// Painel gráfico do fourScopes.
        /// </summary>
        public static PanelGraphicsOscilloscope4Ch PanelGraphicsOscilloscope4Ch
        {
            // Shares the oscilloscope trigger event with the 2Ch and Demo panels. See the 2Ch
            // setter for the sender rule.
            set
            {
                // Incremento de consumidores.
                value.TriggerChanged += PanelGraphicsOscilloscope_TriggerChanged;
            }
        }

        /// <summary>
        /// Painel gráfico do oscilloscopeDemo.
        /// </summary>
        public static PanelGraphicsOscilloscopeDemo PanelGraphicsOscilloscopeDemo
        {
            // The demo panel feeds the same oscilloscope trigger event as the live panels. A
            // subscriber that must ignore demo changes has to check the sender.
            set
            {
                // Incremento de consumidores.
                value.TriggerChanged += PanelGraphicsOscilloscope_TriggerChanged;
            }
        }

        /// <summary>
        /// Painel gráfico do twoStreams.
        /// </summary>
        public static PanelGraphicsStream2Ch PanelGraphicsStream2Ch
        {
            set
            {
            }
        }

        /// <summary>
        /// Painel gráfico do fourStreams.
        /// </summary>
        public static PanelGraphicsStream4Ch PanelGraphicsStream4Ch
        {
            set
            {
            }
        }

        /// <summary>
        /// Painel gráfico do streamDemo.
        /// </summary>
        public static PanelGraphicsStreamDemo PanelGraphicsStreamDemo
        {
            set
            {
            }
        }

        /// <summary>
        /// Painel gráfico do twoSlowVariables.
        /// </summary>
        public static PanelGraphicsSlowVariable2Ch PanelGraphicsSlowVariable2Ch
        {
            set
            {
            }
        }

        /// <summary>
        /// Painel gráfico do fourSlowVariables.
        /// </summary>
        public static PanelGraphicsSlowVariable4Ch PanelGraphicsSlowVariable4Ch
        {
            set
            {
            }
        }

        /// <summary>
        /// Painel gráfico do slowVariableDemo.
        /// </summary>
        public static PanelGraphicsSlowVariableDemo PanelGraphicsSlowVariableDemo
        {
            set
            {
            }
        }

        /// <summary>
        /// Painel gráfico do twoMultimeters.
        /// </summary>
        public static PanelGraphicsMultimeter2Ch PanelGraphicsMultimeter2Ch
        {
            set
            {
            }
        }

        /// <summary>
        /// Painel gráfico do fourMultimeters.
        /// </summary>
        public static PanelGraphicsMultimeter4Ch PanelGraphicsMultimeter4Ch
        {
            set
            {
            }
        }

        /// <summary>
        /// Painel gráfico do multimeterDemo.
        /// </summary>
        public static PanelGraphicsMultimeterDemo PanelGraphicsMultimeterDemo
        {
            set
            {
            }
        }

        /// <summary>
        /// Painel gráfico do twoSparkscopes.
        /// </summary>
        public static PanelGraphicsSparkscope2Ch PanelGraphicsSparkscope2Ch
        {
            // The 2Ch, 4Ch and Demo sparkscope graphics panels share one trigger event. The sender
            // identifies the source panel.
            set
            {
                // Incremento de consumidores.
                value.TriggerChanged += PanelGraphicsSparkscope_TriggerChanged;
            }
        }

        /// <summary>
        /// Painel gráfico do fourSparkscopes.
        /// </summary>
        public static PanelGraphicsSparkscope4Ch PanelGraphicsSparkscope4Ch
        {
            set
            {
                // Incremento de consumidores.
                value.TriggerChanged += PanelGraphicsSparkscope_TriggerChanged;
            }
        }

        /// <summary>
        /// Painel gráfico do sparkscopeDemo.
        /// </summary>
        public static PanelGraphicsSparkscopeDemo PanelGraphicsSparkscopeDemo
        {
            set
            {
                // Incremento de consumidores.
                value.TriggerChanged += PanelGraphicsSparkscope_TriggerChanged;
            }
        }

        /// <summary>
        /// Painel gráfico do classicDistributor.
        /// </summary>
        public static PanelGraphicsDistributor PanelGraphicsDistributor
        {
            // The classic distributor graphics panel and its demo share one trigger event. The
            // sender identifies which one raised it.
            set
            {
                // Incremento de consumidores.
                value.TriggerChanged += PanelGraphicsDistributor_TriggerChanged;
            }
        }

        /// <summary>
        /// Painel gráfico do distributorDemo.
        /// </summary>
        public static PanelGraphicsDistributorDemo PanelGraphicsDistributorDemo
        {
            set
            {
                // Incremento de consumidores.
                value.TriggerChanged += PanelGraphicsDistributor_TriggerChanged;
            }
        }

        /// <summary>
        /// Painel gráfico do wastedSpark2Ch.
        /// </summary>
        public static PanelGraphicsWastedSpark2Ch PanelGraphicsWastedSpark2Ch
        {
            // The wasted-spark 2Ch, 4Ch and Demo graphics panels share one trigger event, separate
            // from the sparkscope one.
            set
            {
                // Incremento de consumidores.
                value.TriggerChanged += PanelGraphicsWastedSpark_TriggerChanged;
            }
        }

        /// <summary>
        /// Painel gráfico do wastedSpark4Ch.
        /// </summary>
        public static PanelGraphicsWastedSpark4Ch PanelGraphicsWastedSpark4Ch
        {
            set
            {
                // Incremento de consumidores.
                value.TriggerChanged += PanelGraphicsWastedSpark_TriggerChanged;
            }
        }

        /// <summary>
        /// Painel gráfico do wastedSparkDemo.
        /// </summary>
        public static PanelGraphicsWastedSparkDemo PanelGraphicsWastedSparkDemo
        {
            set
            {
                // Incremento de consumidores.
                value.TriggerChanged += PanelGraphicsWastedSpark_TriggerChanged;
            }
        }

        /// <summary>
        /// Painel gráfico do coilOnPlug2Ch.
        /// </summary>
        public static PanelGraphicsCoilOnPlug2Ch PanelGraphicsCoilOnPlug2Ch
        {
            // The coil-on-plug 2Ch, 4Ch and Demo graphics panels share one trigger event.
            set
            {
                // Incremento de consumidores.
                value.TriggerChanged += PanelGraphicsCoilOnPlug_TriggerChanged;
            }
        }

        /// <summary>
        /// Painel gráfico do coilOnPlug4Ch.
        /// </summary>
        public static PanelGraphicsCoilOnPlug4Ch PanelGraphicsCoilOnPlug4Ch
        {
            set
            {
                // Incremento de consumidores.
                value.TriggerChanged += PanelGraphicsCoilOnPlug_TriggerChanged;
            }
        }

        /// <summary>
        /// Painel gráfico do coilOnPlugDemo.
        /// </summary>
        public static PanelGraphicsCoilOnPlugDemo PanelGraphicsCoilOnPlugDemo
        {
            set
            {
                // Incremento de consumidores.
                value.TriggerChanged += PanelGraphicsCoilOnPlug_TriggerChanged;
            }
        }

        /// <summary>
        /// Painel de controle do twoScopes.
        /// </summary>
        public static PanelControlOscilloscope2Ch PanelControlOscilloscope2Ch
        {
            // All six oscilloscope control events are shared by the 2Ch, 4Ch and Demo control
            // panels. Each assignment adds one more subscription, so assign each panel once.
            set
            {
                // Incremento de consumidores.
                value.ActiveChanged += PanelControlOscilloscope_ActiveChanged;
                value.CouplingChanged += PanelControlOscilloscope_CouplingChanged;
                value.InvertChanged += PanelControlOscilloscope_InvertChanged;
                value.SignalChanged += PanelControlOscilloscope_SignalChanged;
                // Time changes from all three oscilloscope control panels arrive on one event. A
                // subscriber that drives the acquisition must check the sender to avoid reacting
                // to the demo panel.
                value.TimeChanged += PanelControlOscilloscope_TimeChanged;
                // Only the oscilloscope and the spark-based control panels expose synchronisation.
                // The stream, slow-variable and multimeter panels have none here.
                value.SynchroChanged += PanelControlOscilloscope_SynchroChanged;
            }
        }

        /// <summary>
        /// Painel de controle do fourScopes.
        /// </summary>
        public static PanelControlOscilloscope4Ch PanelControlOscilloscope4Ch
        {
            // Same six oscilloscope control events as the 2Ch panel, on the same outgoing events.
            set
            {
                // Incremento de consumidores.
                value.ActiveChanged += PanelControlOscilloscope_ActiveChanged;
                value.CouplingChanged += PanelControlOscilloscope_CouplingChanged;
                value.InvertChanged += PanelControlOscilloscope_InvertChanged;
                value.SignalChanged += PanelControlOscilloscope_SignalChanged;
                value.TimeChanged += PanelControlOscilloscope_TimeChanged;
                value.SynchroChanged += PanelControlOscilloscope_SynchroChanged;
            }
        }

        /// <summary>
        /// Painel de controle do oscilloscopeDemo.
        /// </summary>
        public static PanelControlOscilloscopeDemo PanelControlOscilloscopeDemo
        {
            // The demo control panel is wired to the same outgoing events as the live oscilloscope
            // panels.
            set
            {
                // Incremento de consumidores.
                value.ActiveChanged += PanelControlOscilloscope_ActiveChanged;
                value.CouplingChanged += PanelControlOscilloscope_CouplingChanged;
                value.InvertChanged += PanelControlOscilloscope_InvertChanged;
                value.SignalChanged += PanelControlOscilloscope_SignalChanged;
                value.TimeChanged += PanelControlOscilloscope_TimeChanged;
                value.SynchroChanged += PanelControlOscilloscope_SynchroChanged;
            }
        }

        /// <summary>
        /// Painel de controle do twoStreams.
        /// </summary>
        public static PanelControlStream2Ch PanelControlStream2Ch
        {
            // The stream control panels forward five events and have no synchronisation. All three
            // stream panels share the same outgoing events.
            set
            {
                // Incremento de consumidores.
                value.ActiveChanged += PanelControlStream_ActiveChanged;
                value.CouplingChanged += PanelControlStream_CouplingChanged;
                value.InvertChanged += PanelControlStream_InvertChanged;
                value.SignalChanged += PanelControlStream_SignalChanged;
                value.TimeChanged += PanelControlStream_TimeChanged;
            }
        }

        /// <summary>
        /// Painel de controle do fourStreams.
        /// </summary>
        public static PanelControlStream4Ch PanelControlStream4Ch
        {
            // Same five stream control events as the 2Ch panel, on the same outgoing events.
            set
            {
                // Incremento de consumidores.
                value.ActiveChanged += PanelControlStream_ActiveChanged;
                value.CouplingChanged += PanelControlStream_CouplingChanged;
                value.InvertChanged += PanelControlStream_InvertChanged;
                value.SignalChanged += PanelControlStream_SignalChanged;
                value.TimeChanged += PanelControlStream_TimeChanged;
            }
        }

        /// <summary>
        /// Painel de controle do streamDemo.
        /// </summary>
        public static PanelControlStreamDemo PanelControlStreamDemo
        {
            // The demo stream panel shares the live stream events. Subscribers separate the two by
            // sender.
            set
            {
                // Incremento de consumidores.
                value.ActiveChanged += PanelControlStream_ActiveChanged;
                value.CouplingChanged += PanelControlStream_CouplingChanged;
                value.InvertChanged += PanelControlStream_InvertChanged;
                value.SignalChanged += PanelControlStream_SignalChanged;
                value.TimeChanged += PanelControlStream_TimeChanged;
            }
        }

        /// <summary>
        /// Painel de controle do twoSlowVariables.
        /// </summary>
        public static PanelControlSlowVariable2Ch PanelControlSlowVariable2Ch
        {
            // The slow-variable control panels mirror the stream set: five events, no
            // synchronisation, one outgoing event per kind for all three panels.
            set
            {
                // Incremento de consumidores.
                value.ActiveChanged += PanelControlSlowVariable_ActiveChanged;
                value.CouplingChanged += PanelControlSlowVariable_CouplingChanged;
                value.InvertChanged += PanelControlSlowVariable_InvertChanged;
                value.SignalChanged += PanelControlSlowVariable_SignalChanged;
                value.TimeChanged += PanelControlSlowVariable_TimeChanged;
            }
        }

        /// <summary>
        /// Painel de controle do fourSlowVariables.
        /// </summary>
        public static PanelControlSlowVariable4Ch PanelControlSlowVariable4Ch
        {
            set
            {
                // Incremento de consumidores.
                value.ActiveChanged += PanelControlSlowVariable_ActiveChanged;
                value.CouplingChanged += PanelControlSlowVariable_CouplingChanged;
                value.InvertChanged += PanelControlSlowVariable_InvertChanged;
                value.SignalChanged += PanelControlSlowVariable_SignalChanged;
                value.TimeChanged += PanelControlSlowVariable_TimeChanged;
            }
        }

        /// <summary>
        /// Painel de controle do slowVariableDemo.
        /// </summary>
        public static PanelControlSlowVariableDemo PanelControlSlowVariableDemo
        {
            set
            {
                // Incremento de consumidores.
                value.ActiveChanged += PanelControlSlowVariable_ActiveChanged;
                value.CouplingChanged += PanelControlSlowVariable_CouplingChanged;
                value.InvertChanged += PanelControlSlowVariable_InvertChanged;
                value.SignalChanged += PanelControlSlowVariable_SignalChanged;
                value.TimeChanged += PanelControlSlowVariable_TimeChanged;
            }
        }

        /// <summary>
        /// Painel de controle do twoMultimeters.
        /// </summary>
        public static PanelControlMultimeter2Ch PanelControlMultimeter2Ch
        {
            // The multimeter control panels forward only active, signal and time changes. They
            // have no coupling, invert or synchronisation events here.
            set
            {
                // Incremento de consumidores.
                value.ActiveChanged += PanelControlMultimeter_ActiveChanged;
                value.SignalChanged += PanelControlMultimeter_SignalChanged;
                value.TimeChanged += PanelControlMultimeter_TimeChanged;
            }
        }

        /// <summary>
        /// Painel de controle do fourMultimeters.
        /// </summary>
        public static PanelControlMultimeter4Ch PanelControlMultimeter4Ch
        {
            set
            {
                // Incremento de consumidores.
                value.ActiveChanged += PanelControlMultimeter_ActiveChanged;
                value.SignalChanged += PanelControlMultimeter_SignalChanged;
                value.TimeChanged += PanelControlMultimeter_TimeChanged;
            }
        }

        /// <summary>
        /// Painel de controle do multimeterDemo.
        /// </summary>
        public static PanelControlMultimeterDemo PanelControlMultimeterDemo
        {
            set
            {
                // Incremento de consumidores.
                value.ActiveChanged += PanelControlMultimeter_ActiveChanged;
                value.SignalChanged += PanelControlMultimeter_SignalChanged;
                value.TimeChanged += PanelControlMultimeter_TimeChanged;
            }
        }

        /// <summary>
        /// Painel de controle do twoSparkscopes.
        /// </summary>
        public static PanelControlSparkscope2Ch PanelControlSparkscope2Ch
        {
            // The sparkscope control panels forward six events. All three share the same outgoing
            // events.
            set
            {
                // Incremento de consumidores.
                value.ActiveChanged += PanelControlSparkscope_ActiveChanged;
                value.CouplingChanged += PanelControlSparkscope_CouplingChanged;
                value.InvertChanged += PanelControlSparkscope_InvertChanged;
                value.SignalChanged += PanelControlSparkscope_SignalChanged;
                value.SynchroChanged += PanelControlSparkscope_SynchroChanged;
                value.TimeChanged += PanelControlSparkscope_TimeChanged;
            }
        }

        /// <summary>
        /// Painel de controle do fourSparkscopes.
        /// </summary>
        public static PanelControlSparkscope4Ch PanelControlSparkscope4Ch
        {
            set
            {
                // Incremento de consumidores.
                value.ActiveChanged += PanelControlSparkscope_ActiveChanged;
                value.CouplingChanged += PanelControlSparkscope_CouplingChanged;
                value.InvertChanged += PanelControlSparkscope_InvertChanged;
                value.SignalChanged += PanelControlSparkscope_SignalChanged;
                value.SynchroChanged += PanelControlSparkscope_SynchroChanged;
                value.TimeChanged += PanelControlSparkscope_TimeChanged;
            }
        }

        /// <summary>
        /// Painel de controle do sparkscopeDemo.
        /// </summary>
        public static PanelControlSparkscopeDemo PanelControlSparkscopeDemo
        {
            set
            {
                // Incremento de consumidores.
                value.ActiveChanged += PanelControlSparkscope_ActiveChanged;
                value.CouplingChanged += PanelControlSparkscope_CouplingChanged;
                value.InvertChanged += PanelControlSparkscope_InvertChanged;
                value.SignalChanged += PanelControlSparkscope_SignalChanged;
                value.SynchroChanged += PanelControlSparkscope_SynchroChanged;
                value.TimeChanged += PanelControlSparkscope_TimeChanged;
            }
        }

        /// <summary>
        /// Painel de controle do classicDistributor.
        /// </summary>
        public static PanelControlDistributor PanelControlDistributor
        {
            // The distributor control panels have no ActiveChanged or CouplingChanged. Subscribers
            // to those kinds of events never hear from distributor panels.
            set
            {
                // Incremento de consumidores.
                value.InvertChanged += PanelControlDistributor_InvertChanged;
                value.SignalChanged += PanelControlDistributor_SignalChanged;
                value.SynchroChanged += PanelControlDistributor_SynchroChanged;
                value.TimeChanged += PanelControlDistributor_TimeChanged;
            }
        }

        /// <summary>
        /// Painel de controle do distributorDemo.
        /// </summary>
        public static PanelControlDistributorDemo PanelControlDistributorDemo
        {
            set
            {
                // Incremento de consumidores.
                value.InvertChanged += PanelControlDistributor_InvertChanged;
                value.SignalChanged += PanelControlDistributor_SignalChanged;
                value.SynchroChanged += PanelControlDistributor_SynchroChanged;
                value.TimeChanged += PanelControlDistributor_TimeChanged;
            }
        }

        /// <summary>
        /// Painel de controle do wastedSpark2Ch.
        /// </summary>
        public static PanelControlWastedSpark2Ch PanelControlWastedSpark2Ch
        {
            // The wasted-spark control panels forward the same four event kinds as the distributor
            // panels, but on their own events.
            set
            {
                // Incremento de consumidores.
                value.InvertChanged += PanelControlWastedSpark_InvertChanged;
                value.SignalChanged += PanelControlWastedSpark_SignalChanged;
                value.SynchroChanged += PanelControlWastedSpark_SynchroChanged;
                value.TimeChanged += PanelControlWastedSpark_TimeChanged;
            }
        }

        /// <summary>
        /// Painel de controle do wastedSpark4Ch.
        /// </summary>
        public static PanelControlWastedSpark4Ch PanelControlWastedSpark4Ch
        {
            set
            {
                // Incremento de consumidores.
                value.InvertChanged += PanelControlWastedSpark_InvertChanged;
                value.SignalChanged += PanelControlWastedSpark_SignalChanged;
                value.SynchroChanged += PanelControlWastedSpark_SynchroChanged;
                value.TimeChanged += PanelControlWastedSpark_TimeChanged;
            }
        }

        /// <summary>
        /// Painel de controle do wastedSparkDemo.
        /// </summary>
        public static PanelControlWastedSparkDemo PanelControlWastedSparkDemo
        {
            set
            {
                // Incremento de consumidores.
                value.InvertChanged += PanelControlWastedSpark_InvertChanged;
                value.SignalChanged += PanelControlWastedSpark_SignalChanged;
                value.SynchroChanged += PanelControlWastedSpark_SynchroChanged;
                value.TimeChanged += PanelControlWastedSpark_TimeChanged;
            }
        }

        /// <summary>
        /// Painel de controle do coilOnPlug2Ch.
        /// </summary>
        public static PanelControlCoilOnPlug2Ch PanelControlCoilOnPlug2Ch
        {
            // The coil-on-plug control panels forward four event kinds, on events separate from
            // the wasted-spark and distributor ones.
            set
            {
                // Incremento de consumidores.
                value.InvertChanged += PanelControlCoilOnPlug_InvertChanged;
                value.SignalChanged += PanelControlCoilOnPlug_SignalChanged;
                value.SynchroChanged += PanelControlCoilOnPlug_SynchroChanged;
                value.TimeChanged += PanelControlCoilOnPlug_TimeChanged;
            }
        }

        /// <summary>
        /// Painel de controle do coilOnPlug4Ch.
        /// </summary>
        public static PanelControlCoilOnPlug4Ch PanelControlCoilOnPlug4Ch
        {
            set
            {
                // Incremento de consumidores.
                value.InvertChanged += PanelControlCoilOnPlug_InvertChanged;
                value.SignalChanged += PanelControlCoilOnPlug_SignalChanged;
                value.SynchroChanged += PanelControlCoilOnPlug_SynchroChanged;
                value.TimeChanged += PanelControlCoilOnPlug_TimeChanged;
            }
        }

        /// <summary>
        /// Painel de controle do coilOnPlugDemo.
        /// </summary>
        public static PanelControlCoilOnPlugDemo PanelControlCoilOnPlugDemo
        {
            set
            {
                // Incremento de consumidores.
                value.InvertChanged += PanelControlCoilOnPlug_InvertChanged;
                value.SignalChanged += PanelControlCoilOnPlug_SignalChanged;
                value.SynchroChanged += PanelControlCoilOnPlug_SynchroChanged;
                value.TimeChanged += PanelControlCoilOnPlug_TimeChanged;
            }
        }

        /// <summary>
        /// Painel de ferramentas do twoScopes.
        /// </summary>
        public static PanelToolsOscilloscope PanelToolsOscilloscope
        {
            // The oscilloscope tools panel and its demo share five outgoing events, including
            // phase comparison, which the stream and slow-variable tools lack.
            set
            {
                // Incremento de consumidores.
                value.StartStopClick += PanelToolsOscilloscope_StartStopClick;
                value.UndoRedoClick += PanelToolsOscilloscope_UndoRedoClick;
                value.PhaseClick += PanelToolsOscilloscope_PhaseClick;
                value.SaveScreenClick += PanelToolsOscilloscope_SaveScreenClick;
                value.HelpClick += PanelToolsOscilloscope_HelpClick;
            }
        }

        /// <summary>
        /// Painel de ferramentas do oscilloscopeDemo.
        /// </summary>
        public static PanelToolsOscilloscopeDemo PanelToolsOscilloscopeDemo
        {
            set
            {
                // Incremento de consumidores.
                value.StartStopClick += PanelToolsOscilloscope_StartStopClick;
                value.UndoRedoClick += PanelToolsOscilloscope_UndoRedoClick;
                value.PhaseClick += PanelToolsOscilloscope_PhaseClick;
                value.SaveScreenClick += PanelToolsOscilloscope_SaveScreenClick;
                value.HelpClick += PanelToolsOscilloscope_HelpClick;
            }
        }

        /// <summary>
        /// Painel de ferramentas do twoStreams.
        /// </summary>
        public static PanelToolsStream PanelToolsStream
        {
            // Only the stream tools forward FlowChanged. The stream tools have no phase event.
            set
            {
                // Incremento de consumidores.
                value.StartStopClick += PanelToolsStream_StartStopClick;
                value.FlowChanged += PanelToolsStream_FlowChanged;
                value.UndoRedoClick += PanelToolsStream_UndoRedoClick;
                value.SaveScreenClick += PanelToolsStream_SaveScreenClick;
                value.HelpClick += PanelToolsStream_HelpClick;
            }
        }

        /// <summary>
        /// Painel de ferramentas do streamDemo.
        /// </summary>
        public static PanelToolsStreamDemo PanelToolsStreamDemo
        {
            set
            {
                // Incremento de consumidores.
                value.StartStopClick += PanelToolsStream_StartStopClick;
                value.FlowChanged += PanelToolsStream_FlowChanged;
                value.UndoRedoClick += PanelToolsStream_UndoRedoClick;
                value.SaveScreenClick += PanelToolsStream_SaveScreenClick;
                value.HelpClick += PanelToolsStream_HelpClick;
            }
        }

        /// <summary>
        /// Painel de ferramentas do twoSlowVariables.
        /// </summary>
        public static PanelToolsSlowVariable PanelToolsSlowVariable
        {
            // The slow-variable tools forward just start/stop, save-screen and help, with no
            // undo/redo.
            set
            {
                // Incremento de consumidores.
                value.StartStopClick += PanelToolsSlowVariable_StartStopClick;
                value.SaveScreenClick += PanelToolsSlowVariable_SaveScreenClick;
                value.HelpClick += PanelToolsSlowVariable_HelpClick;
            }
        }

        /// <summary>
        /// Painel de ferramentas do slowVariableDemo.
        /// </summary>
        public static PanelToolsSlowVariableDemo PanelToolsSlowVariableDemo
        {
            set
            {
                // Incremento de consumidores.
                value.StartStopClick += PanelToolsSlowVariable_StartStopClick;
                value.SaveScreenClick += PanelToolsSlowVariable_SaveScreenClick;
                value.HelpClick += PanelToolsSlowVariable_HelpClick;
            }
        }

        /// <summary>
        /// Painel de ferramentas do twoMultimeters.
        /// </summary>
        public static PanelToolsMultimeter PanelToolsMultimeter
        {
            // The multimeter tools have the same reduced set as the slow-variable tools:
            // start/stop, save-screen and help.
            set
            {
                // Incremento de consumidores.
                value.StartStopClick += PanelToolsMultimeter_StartStopClick;
                value.SaveScreenClick += PanelToolsMultimeter_SaveScreenClick;
                value.HelpClick += PanelToolsMultimeter_HelpClick;
            }
        }

        /// <summary>
        /// Painel de ferramentas do multimeterDemo.
        /// </summary>
        public static PanelToolsMultimeterDemo PanelToolsMultimeterDemo
        {
            set
            {
                // Incremento de consumidores.
                value.StartStopClick += PanelToolsMultimeter_StartStopClick;
                value.SaveScreenClick += PanelToolsMultimeter_SaveScreenClick;
                value.HelpClick += PanelToolsMultimeter_HelpClick;
            }
        }

        /// <summary>
        /// Painel de ferramentas do twoSparkscopes.
        /// </summary>
        public static PanelToolsSparkscope PanelToolsSparkscope
        {
            // The sparkscope tools forward the same five kinds as the oscilloscope tools,
            // including phase, on their own events.
            set
            {
                // Incremento de consumidores.
                value.StartStopClick += PanelToolsSparkscope_StartStopClick;
                value.UndoRedoClick += PanelToolsSparkscope_UndoRedoClick;
                value.PhaseClick += PanelToolsSparkscope_PhaseClick;
                value.SaveScreenClick += PanelToolsSparkscope_SaveScreenClick;
                value.HelpClick += PanelToolsSparkscope_HelpClick;
            }
        }

        /// <summary>
        /// Painel de ferramentas do sparkscopeDemo.
        /// </summary>
        public static PanelToolsSparkscopeDemo PanelToolsSparkscopeDemo
        {
            set
            {
                // Incremento de consumidores.
                value.StartStopClick += PanelToolsSparkscope_StartStopClick;
                value.UndoRedoClick += PanelToolsSparkscope_UndoRedoClick;
                value.PhaseClick += PanelToolsSparkscope_PhaseClick;
                value.SaveScreenClick += PanelToolsSparkscope_SaveScreenClick;
                value.HelpClick += PanelToolsSparkscope_HelpClick;
            }
        }

        /// <summary>
        /// Painel de ferramentas do classicDistributor.
        /// </summary>
        public static PanelToolsDistributor PanelToolsDistributor
        {
            // The distributor, wasted-spark and coil-on-plug tools forward ViewChanged in place of
            // phase.
            set
            {
                // Incremento de consumidores.
                value.StartStopClick += PanelToolsDistributor_StartStopClick;
                value.ViewChanged += PanelToolsDistributor_ViewChanged;
                value.UndoRedoClick += PanelToolsDistributor_UndoRedoClick;
                value.SaveScreenClick += PanelToolsDistributor_SaveScreenClick;
                value.HelpClick += PanelToolsDistributor_HelpClick;
            }
        }

        /// <summary>
        /// Painel de ferramentas do distributorDemo.
        /// </summary>
        public static PanelToolsDistributorDemo PanelToolsDistributorDemo
        {
            set
            {
                // Incremento de consumidores.
                value.StartStopClick += PanelToolsDistributor_StartStopClick;
                value.ViewChanged += PanelToolsDistributor_ViewChanged;
                value.UndoRedoClick += PanelToolsDistributor_UndoRedoClick;
                value.SaveScreenClick += PanelToolsDistributor_SaveScreenClick;
                value.HelpClick += PanelToolsDistributor_HelpClick;
            }
        }

        /// <summary>
        /// Painel de ferramentas do wastedSpark2Ch.
        /// </summary>
        public static PanelToolsWastedSpark2Ch PanelToolsWastedSpark2Ch
        {
            // The wasted-spark 2Ch, 4Ch and Demo tools panels share one set of outgoing events.
            set
            {
                // Incremento de consumidores.
                value.StartStopClick += PanelToolsWastedSpark_StartStopClick;
                value.ViewChanged += PanelToolsWastedSpark_ViewChanged;
                value.UndoRedoClick += PanelToolsWastedSpark_UndoRedoClick;
                value.SaveScreenClick += PanelToolsWastedSpark_SaveScreenClick;
                value.HelpClick += PanelToolsWastedSpark_HelpClick;
            }
        }

        /// <summary>
        /// Painel de ferramentas do wastedSpark4Ch.
        /// </summary>
        public static PanelToolsWastedSpark4Ch PanelToolsWastedSpark4Ch
        {
            set
            {
                // Incremento de consumidores.
                value.StartStopClick += PanelToolsWastedSpark_StartStopClick;
                value.ViewChanged += PanelToolsWastedSpark_ViewChanged;
                value.UndoRedoClick += PanelToolsWastedSpark_UndoRedoClick;
                value.SaveScreenClick += PanelToolsWastedSpark_SaveScreenClick;
                value.HelpClick += PanelToolsWastedSpark_HelpClick;
            }
        }

        /// <summary>
        /// Painel de ferramentas do wastedSparkDemo.
        /// </summary>
        public static PanelToolsWastedSparkDemo PanelToolsWastedSparkDemo
        {
            set
            {
                // Incremento de consumidores.
                value.StartStopClick += PanelToolsWastedSpark_StartStopClick;
                value.ViewChanged += PanelToolsWastedSpark_ViewChanged;
                value.UndoRedoClick += PanelToolsWastedSpark_UndoRedoClick;
                value.SaveScreenClick += PanelToolsWastedSpark_SaveScreenClick;
                value.HelpClick += PanelToolsWastedSpark_HelpClick;
            }
        }

        /// <summary>
        /// Painel de ferramentas do coilOnPlug2Ch.
        /// </summary>
        public static PanelToolsCoilOnPlug2Ch PanelToolsCoilOnPlug2Ch
        {
            // The coil-on-plug 2Ch, 4Ch and Demo tools panels share one set of outgoing events.
            set
            {
                // Incremento de consumidores.
                value.StartStopClick += PanelToolsCoilOnPlug_StartStopClick;
                value.ViewChanged += PanelToolsCoilOnPlug_ViewChanged;
                value.UndoRedoClick += PanelToolsCoilOnPlug_UndoRedoClick;
                value.SaveScreenClick += PanelToolsCoilOnPlug_SaveScreenClick;
                value.HelpClick += PanelToolsCoilOnPlug_HelpClick;
            }
        }

        /// <summary>
        /// Painel de ferramentas do coilOnPlug4Ch.
        /// </summary>
        public static PanelToolsCoilOnPlug4Ch PanelToolsCoilOnPlug4Ch
        {
            set
            {
                // Incremento de consumidores.
                value.StartStopClick += PanelToolsCoilOnPlug_StartStopClick;
                value.ViewChanged += PanelToolsCoilOnPlug_ViewChanged;
                value.UndoRedoClick += PanelToolsCoilOnPlug_UndoRedoClick;
                value.SaveScreenClick += PanelToolsCoilOnPlug_SaveScreenClick;
                value.HelpClick += PanelToolsCoilOnPlug_HelpClick;
            }
        }

        /// <summary>
        /// Painel de ferramentas do coilOnPlugDemo.
        /// </summary>
        public static PanelToolsCoilOnPlugDemo PanelToolsCoilOnPlugDemo
        {
            set
            {
                // Incremento de consumidores.
                value.StartStopClick += PanelToolsCoilOnPlug_StartStopClick;
                value.ViewChanged += PanelToolsCoilOnPlug_ViewChanged;
                value.UndoRedoClick += PanelToolsCoilOnPlug_UndoRedoClick;
                value.SaveScreenClick += PanelToolsCoilOnPlug_SaveScreenClick;
                value.HelpClick += PanelToolsCoilOnPlug_HelpClick;
            }
        }

        #endregion

        #region Public Events

        /// <summary>
        /// Modo captura iniciado, evento.
        /// </summary>
        public static event EventHandler SignalManagerMeasurementStart;

        /// <summary>
        /// Modo captura cancelado, evento.
        /// </summary>
        public static event EventHandler SignalManagerMeasurementStop;

        /// <summary>
        /// Modo captura falhou, evento.
        /// </summary>
        public static event EventHandler SignalManagerMeasurementFail;

        /// <summary>
        /// Dados de captura disponíveis, evento.
        /// </summary>
        public static event MeasurementDataEventHandler SignalManagerMeasurementData;

        /// <summary>
        /// Dispositivo alterado, evento.
        /// </summary>
        public static event DeviceChangedEventHandler SignalManagerDeviceChanged;

        /// <summary>
        /// Comando de tecla pressionada, evento.
        /// </summary>
        public static event KeyEventHandler MainFormKeyCommand;

        /// <summary>
        /// Comando de preferências alteradas, evento.
        /// </summary>
        public static event EventHandler MainFormPreferencesChanged;

        /// <summary>
        /// Comando de arquivo clicado, evento.
        /// </summary>
        public static event EventHandler MainMenuFileClick;

        /// <summary>
        /// Comando de modos clicado, evento.
        /// </summary>
        public static event EventHandler MainMenuModesClick;

        /// <summary>
        /// Comando de automotivo clicado, evento.
        /// </summary>
        public static event EventHandler MainMenuAutomotiveClick;

        /// <summary>
        /// Comando de demo clicado, evento.
        /// </summary>
        public static event EventHandler MainMenuDemoClick;

        /// <summary>
        /// Comando de preferências clicado, evento.
        /// </summary>
        public static event EventHandler MainMenuPreferencesClick;

        /// <summary>
        /// Comando de ajuda clicado, evento.
        /// </summary>
        public static event EventHandler MainMenuHelpClick;

        /// <summary>
        /// Nodo do gráfico do twoScopes foi alterado, evento.
        /// </summary>
        public static event TriggerChangedEventHandler PanelGraphicsOscilloscopeTriggerChanged;

        /// <summary>
        /// Nodo do gráfico do twoSparkscopes foi alterado, evento.
        /// </summary>
        public static event TriggerChangedEventHandler PanelGraphicsSparkscopeTriggerChanged;

        /// <summary>
        /// Nodo do gráfico do classicDistributor foi alterado, evento.
        /// </summary>
        public static event TriggerChangedEventHandler PanelGraphicsDistributorTriggerChanged;

        /// <summary>
        /// Nodo do gráfico do wastedSpark2Ch foi alterado, evento.
        /// </summary>
        public static event TriggerChangedEventHandler PanelGraphicsWastedSparkTriggerChanged;

        /// <summary>
        /// Nodo do gráfico do coilOnPlug2Ch foi alterado, evento.
        /// </summary>
        public static event TriggerChangedEventHandler PanelGraphicsCoilOnPlugTriggerChanged;

        /// <summary>
        /// Controle do twoScopes foi ativado, evento.
        /// </summary>
        public static event ActiveChangedEventHandler PanelControlOscilloscopeActiveChanged;

        /// <summary>
        /// Controle do acoplamento do twoScopes foi alterado para DC ou AC, evento.
        /// </summary>
        public static event CouplingChangedEventHandler PanelControlOscilloscopeCouplingChanged;

        /// <summary>
        /// Controle do twoScopes foi invertido, evento.
        /// </summary>
        public static event InvertChangedEventHandler PanelControlOscilloscopeInvertChanged;

        /// <summary>
        /// Controle do nível do twoScopes foi alterado, evento.
        /// </summary>
        public static event SignalChangedEventHandler PanelControlOscilloscopeSignalChanged;

        /// <summary>
        /// Controle do divisor de tempo do twoScopes foi alterado, evento.
        /// </summary>
        public static event TimeChangedEventHandler PanelControlOscilloscopeTimeChanged;

        /// <summary>
        /// Controle de modo de sincronização do twoScopes foi alterado, evento.
        /// </summary>
        public static event SynchroChangedEventHandler PanelControlOscilloscopeSynchroChanged;

        /// <summary>
        /// Controle do twoStreams foi ativado, evento.
        /// </summary>
        public static event ActiveChangedEventHandler PanelControlStreamActiveChanged;

        /// <summary>
        /// Controle do acoplamento do twoStreams foi alterado para DC ou AC, evento.
        /// </summary>
        public static event CouplingChangedEventHandler PanelControlStreamCouplingChanged;

        /// <summary>
        /// Controle do twoStreams foi invertido, evento.
        /// </summary>
        public static event InvertChangedEventHandler PanelControlStreamInvertChanged;

        /// <summary>
        /// Controle do nível do twoStreams foi alterado, evento.
        /// </summary>
        public static event SignalChangedEventHandler PanelControlStreamSignalChanged;

        /// <summary>
        /// Controle do divisor de tempo do twoStreams foi alterado, evento.
        /// </summary>
        public static event TimeChangedEventHandler PanelControlStreamTimeChanged;

        /// <summary>
        /// Controle do twoSlowVariables foi ativado, evento.
        /// </summary>
        public static event ActiveChangedEventHandler PanelControlSlowVariableActiveChanged;

        /// <summary>
        /// Controle do acoplamento do twoSlowVariables foi alterado para DC ou AC, evento.
        /// </summary>
        public static event CouplingChangedEventHandler PanelControlSlowVariableCouplingChanged;

        /// <summary>
        /// Controle do twoSlowVariables foi invertido, evento.
        /// </summary>
        public static event InvertChangedEventHandler PanelControlSlowVariableInvertChanged;

        /// <summary>
        /// Controle do nível do twoSlowVariables foi alterado, evento.
        /// </summary>
        public static event SignalChangedEventHandler PanelControlSlowVariableSignalChanged;

        /// <summary>
        /// Controle do divisor de tempo do twoSlowVariables foi alterado, evento.
        /// </summary>
        public static event TimeChangedEventHandler PanelControlSlowVariableTimeChanged;

        /// <summary>
        /// Controle do twoMultimeters foi ativado, evento.
        /// </summary>
        public static event ActiveChangedEventHandler PanelControlMultimeterActiveChanged;

        /// <summary>
        /// Controle do nível do twoMultimeters foi alterado, evento.
        /// </summary>
        public static event SignalChangedEventHandler PanelControlMultimeterSignalChanged;

        /// <summary>
        /// Controle do divisor de tempo do twoMultimeters foi alterado, evento.
        /// </summary>
        public static event TimeChangedEventHandler PanelControlMultimeterTimeChanged;

        /// <summary>
        /// Controle do twoSparkscopes foi ativado, evento.
        /// </summary>
        public static event ActiveChangedEventHandler PanelControlSparkscopeActiveChanged;

        /// <summary>
        /// Controle do acoplamento do twoSparkscopes foi alterado para DC ou AC, evento.
        /// </summary>
        public static event CouplingChangedEventHandler PanelControlSparkscopeCouplingChanged;

        /// <summary>
        /// Controle do twoSparkscopes foi invertido, evento.
        /// </summary>
        public static event InvertChangedEventHandler PanelControlSparkscopeInvertChanged;

        /// <summary>
        /// Controle do nível do twoSparkscopes foi alterado, evento.
        /// </summary>
        public static event SignalChangedEventHandler PanelControlSparkscopeSignalChanged;

        /// <summary>
        /// Controle do modo de sincronização do twoSparkscopes foi alterado, evento.
        /// </summary>
        public static event SynchroChangedEventHandler PanelControlSparkscopeSynchroChanged;

        /// <summary>
        /// Controle do divisor de tempo do twoSparkscopes foi alterado, evento.
        /// </summary>
        public static event TimeChangedEventHandler PanelControlSparkscopeTimeChanged;

        /// <summary>
        /// Controle do classicDistributor foi invertido, evento.
        /// </summary>
        public static event InvertChangedEventHandler PanelControlDistributorInvertChanged;

        /// <summary>
        /// Controle do nível do classicDistributor foi alterado, evento.
        /// </summary>
        public static event SignalChangedEventHandler PanelControlDistributorSignalChanged;

        /// <summary>
        /// Controle do modo de sincronização do classicDistributor foi alterado, evento.
        /// </summary>
        public static event SynchroChangedEventHandler PanelControlDistributorSynchroChanged;

        /// <summary>
        /// Controle do divisor de tempo do classicDistributor foi alterado, evento.
        /// </summary>
        public static event TimeChangedEventHandler PanelControlDistributorTimeChanged;

        /// <summary>
        /// Controle do wastedSpark2Ch foi invertido, evento.
        /// </summary>
        public static event InvertChangedEventHandler PanelControlWastedSparkInvertChanged;

        /// <summary>
        /// Controle do nível do wastedSpark2Ch foi alterado, evento.
        /// </summary>
        public static event SignalChangedEventHandler PanelControlWastedSparkSignalChanged;

        /// <summary>
        /// Controle do modo de sincronização do wastedSpark2Ch foi alterado, evento.
        /// </summary>
        public static event SynchroChangedEventHandler PanelControlWastedSparkSynchroChanged;

        /// <summary>
        /// Controle do divisor de tempo do wastedSpark2Ch foi alterado, evento.
        /// </summary>
        public static event TimeChangedEventHandler PanelControlWastedSparkTimeChanged;

        /// <summary>
        /// Controle do coilOnPlug2Ch foi invertido, evento.
        /// </summary>
        public static event InvertChangedEventHandler PanelControlCoilOnPlugInvertChanged;

        /// <summary>
        /// Controle do nível do coilOnPlug2Ch foi alterado, evento.
        /// </summary>
        public static event SignalChangedEventHandler PanelControlCoilOnPlugSignalChanged;

        /// <summary>
        /// Controle do modo de sincronização do coilOnPlug2Ch foi alterado, evento.
        /// </summary>
        public static event SynchroChangedEventHandler PanelControlCoilOnPlugSynchroChanged;

        /// <summary>
        /// Controle do divisor de tempo do coilOnPlug2Ch foi alterado, evento.
        /// </summary>
        public static event TimeChangedEventHandler PanelControlCoilOnPlugTimeChanged;

        /// <summary>
        /// Controle de Iniciar/Parar do twoScopes foi clicado, evento.
        /// </summary>
        public static event StartStopClickEventHandler PanelToolsOscilloscopeStartStopClick;

        /// <summary>
        /// Controle de Undo/Redo do twoScopes foi clicado, evento.
        /// </summary>
        public static event UndoRedoClickEventHandler PanelToolsOscilloscopeUndoRedoClick;

        /// <summary>
        /// Comparar fase do twoScopes foi clicado, evento.
        /// </summary>
        public static event EventHandler PanelToolsOscilloscopePhaseClick;

        /// <summary>
        /// Salvar imagem do twoScopes foi clicado, evento.
        /// </summary>
        public static event EventHandler PanelToolsOscilloscopeSaveScreenClick;

        /// <summary>
        /// Controle de ajuda do twoScopes foi clicado, evento.
        /// </summary>
        public static event EventHandler PanelToolsOscilloscopeHelpClick;

        /// <summary>
        /// Controle de Iniciar/Parar do twoStreams foi clicado, evento.
        /// </summary>
        public static event StartStopClickEventHandler PanelToolsStreamStartStopClick;

        /// <summary>
        /// Controle da fluxo do twoStreams foi alterado, evento.
        /// </summary>
        public static event FlowChangedEventHandler PanelToolsStreamFlowChanged;

        /// <summary>
        /// Controle de Undo/Redo do twoStreams foi clicado, evento.
        /// </summary>
        public static event UndoRedoClickEventHandler PanelToolsStreamUndoRedoClick;

        /// <summary>
        /// Salvar imagem do twoStreams foi clicado, evento.
        /// </summary>
        public static event EventHandler PanelToolsStreamSaveScreenClick;

        /// <summary>
        /// Controle de ajuda do twoStreams foi clicado, evento.
        /// </summary>
        public static event EventHandler PanelToolsStreamHelpClick;

        /// <summary>
        /// Controle de Iniciar/Parar do twoSlowVariables foi clicado, evento.
        /// </summary>
        public static event StartStopClickEventHandler PanelToolsSlowVariableStartStopClick;

        /// <summary>
        /// Salvar imagem do twoSlowVariables foi clicado, evento.
        /// </summary>
        public static event EventHandler PanelToolsSlowVariableSaveScreenClick;

        /// <summary>
        /// Controle de ajuda do twoSlowVariables foi clicado, evento.
        /// </summary>
        public static event EventHandler PanelToolsSlowVariableHelpClick;

        /// <summary>
        /// Controle de Iniciar/Parar do twoMultimeters foi clicado, evento.
        /// </summary>
        public static event StartStopClickEventHandler PanelToolsMultimeterStartStopClick;

        /// <summary>
        /// Salvar imagem do twoMultimeters foi clicado, evento.
        /// </summary>
        public static event EventHandler PanelToolsMultimeterSaveScreenClick;

        /// <summary>
        /// Controle de ajuda do twoMultimeters foi clicado, evento.
        /// </summary>
        public static event EventHandler PanelToolsMultimeterHelpClick;

        /// <summary>
        /// Controle de Iniciar/Parar do twoSparkscopes foi clicado, evento.
        /// </summary>
        public static event StartStopClickEventHandler PanelToolsSparkscopeStartStopClick;

        /// <summary>
        /// Controle de Undo/Redo do twoSparkscopes foi clicado, evento.
        /// </summary>
        public static event UndoRedoClickEventHandler PanelToolsSparkscopeUndoRedoClick;

        /// <summary>
        /// Comparar fase do twoSparkscopes foi clicado, evento.
        /// </summary>
        public static event EventHandler PanelToolsSparkscopePhaseClick;

        /// <summary>
        /// Salvar imagem do twoSparkscopes foi clicado, evento.
        /// </summary>
        public static event EventHandler PanelToolsSparkscopeSaveScreenClick;

        /// <summary>
        /// Controle de ajuda do twoSparkscopes foi clicado, evento.
        /// </summary>
        public static event EventHandler PanelToolsSparkscopeHelpClick;

        /// <summary>
        /// Controle de Iniciar/Parar do classicDistributor foi clicado, evento.
        /// </summary>
        public static event StartStopClickEventHandler PanelToolsDistributorStartStopClick;

        /// <summary>
        /// Controle de vista do classicDistributor foi alterado, evento.
        /// </summary>
        public static event ViewChangedEventHandler PanelToolsDistributorViewChanged;

        /// <summary>
        /// Controle de Undo/Redo do classicDistributor foi clicado, evento.
        /// </summary>
        public static event UndoRedoClickEventHandler PanelToolsDistributorUndoRedoClick;

        /// <summary>
        /// Salvar imagem do classicDistributor foi clicado, evento.
        /// </summary>
        public static event EventHandler PanelToolsDistributorSaveScreenClick;

        /// <summary>
        /// Controle de ajuda do classicDistributor foi clicado, evento.
        /// </summary>
        public static event EventHandler PanelToolsDistributorHelpClick;

        /// <summary>
        /// Controle de Iniciar/Parar do wastedSpark2Ch foi clicado, evento.
        /// </summary>
        public static event StartStopClickEventHandler PanelToolsWastedSparkStartStopClick;

        /// <summary>
        /// Controle de vista do wastedSpark2Ch foi alterado, evento.
        /// </summary>
        public static event ViewChangedEventHandler PanelToolsWastedSparkViewChanged;

        /// <summary>
        /// Controle de Undo/Redo do wastedSpark2Ch foi clicado, evento.
        /// </summary>
        public static event UndoRedoClickEventHandler PanelToolsWastedSparkUndoRedoClick;

        /// <summary>
        /// Salvar imagem do wastedSpark2Ch foi clicado, evento.
        /// </summary>
        public static event EventHandler PanelToolsWastedSparkSaveScreenClick;

        /// <summary>
        /// Controle de ajuda do wastedSpark2Ch foi clicado, evento.
        /// </summary>
        public static event EventHandler PanelToolsWastedSparkHelpClick;

        /// <summary>
        /// Controle de Iniciar/Parar do coilOnPlug2Ch foi clicado, evento.
        /// </summary>
        public static event StartStopClickEventHandler PanelToolsCoilOnPlugStartStopClick;

        /// <summary>
        /// Controle de vista do coilOnPlug2Ch foi alterado, evento.
        /// </summary>
        public static event ViewChangedEventHandler PanelToolsCoilOnPlugViewChanged;

        /// <summary>
        /// Controle de Undo/Redo do coilOnPlug2Ch foi clicado, evento.
        /// </summary>
        public static event UndoRedoClickEventHandler PanelToolsCoilOnPlugUndoRedoClick;

        /// <summary>
        /// Salvar imagem do coilOnPlug2Ch foi clicado, evento.
        /// </summary>
        public static event EventHandler PanelToolsCoilOnPlugSaveScreenClick;

        /// <summary>
        /// Controle de ajuda do coilOnPlug2Ch foi clicado, evento.
        /// </summary>
        public static event EventHandler PanelToolsCoilOnPlugHelpClick;

        #endregion

        #region Private Members Methods

        /// <summary>
        /// Modo captura iniciado.
        /// </summary>
        private static void SignalManager_MeasurementStart(object sender, System.EventArgs e)
        {
            // Repassa o evento.
            if (SignalManagerMeasurementStart != null)
            {
                // The original sender and args pass through unchanged, so subscribers see the
                // signal manager as sender, not this class. With no subscriber the event is
                // dropped. An exception thrown by a subscriber propagates back into the signal
                // manager's raise call and skips any later subscribers.
                SignalManagerMeasurementStart(sender, e);
            }
        }

        /// <summary>
        /// Modo captura cancelado.
        /// </summary>
        private static void SignalManager_MeasurementStop(object sender, System.EventArgs e)
        {
            // Repassa o evento.
            if (SignalManagerMeasurementStop != null)
            {
                // Forwarded as-is. With no subscriber the stop is simply lost; nothing is queued
                // for subscribers that attach later.
                SignalManagerMeasurementStop(sender, e);
            }
        }

        /// <summary>
        /// Modo captura falhou.
        /// </summary>
        private static void SignalManager_MeasurementFail(object sender, System.EventArgs e)
        {
            // Repassa o evento.
            if (SignalManagerMeasurementFail != null)
            {
                // Forwarded as-is. An exception in a subscriber returns to the signal manager that
                // raised the failure.
                SignalManagerMeasurementFail(sender, e);
            }
        }

        /// <summary>
        /// Dados de captura disponíveis.
        /// </summary>
        private static void SignalManager_MeasurementData(object sender, MeasurementDataEventArgs e)
        {
            // Repassa o evento.
            if (SignalManagerMeasurementData != null)
            {
                // The data args reach every subscriber as one shared instance, in subscription
                // order.
                SignalManagerMeasurementData(sender, e);
            }
        }

        /// <summary>
        /// Dispositivo alterado.
        /// </summary>
        private static void SignalManager_DeviceChanged(object sender, DeviceChangedEventArgs e)
        {
            // Repassa o evento.
            if (SignalManagerDeviceChanged != null)
            {
                // Forwarded as-is. Only subscribers attached at this moment learn of the change.
                SignalManagerDeviceChanged(sender, e);
            }
        }

        /// <summary>
        /// Comando de tecla pressionada.
        /// </summary>
        private static void MainForm_KeyCommand(object sender, KeyEventArgs e)
        {
            // Repassa o evento.
            if (MainFormKeyCommand != null)
            {
                // Subscribers run in subscription order on the same KeyEventArgs. A later
                // subscriber sees any Handled flag an earlier one set.
                MainFormKeyCommand(sender, e);
            }
        }

        /// <summary>
        /// Comando de preferências alteradas.
        /// </summary>
        private static void MainForm_PreferencesChanged(object sender, System.EventArgs e)
        {
            // Repassa o evento.
            if (MainFormPreferencesChanged != null)
            {
                // Forwarded with the form as sender.
                MainFormPreferencesChanged(sender, e);
            }
        }

        /// <summary>
        /// Comando de arquivo clicado.
        /// </summary>
        private static void MainMenu_FileClick(object sender, System.EventArgs e)
        {
            // Repassa o evento.
            if (MainMenuFileClick != null)
            {
                // Forwarded with the menu's sender. Nothing happens when no one is subscribed.
                MainMenuFileClick(sender, e);
            }
        }

        /// <summary>
        /// Comando de modos clicado.
        /// </summary>
        private static void MainMenu_ModesClick(object sender, System.EventArgs e)
        {
            // Repassa o evento.
            if (MainMenuModesClick != null)
            {
                MainMenuModesClick(sender, e);
            }
        }

        /// <summary>
        /// Comando de automotivo clicado.
        /// </summary>
        private static void MainMenu_AutomotiveClick(object sender, System.EventArgs e)
        {
            // Repassa o evento.
            if (MainMenuAutomotiveClick != null)
            {
                MainMenuAutomotiveClick(sender, e);
            }
        }

        /// <summary>
        /// Comando de demo clicado.
        /// </summary>
        private static void MainMenu_DemoClick(object sender, System.EventArgs e)
        {
            // Repassa o evento.
            if (MainMenuDemoClick != null)
            {
                MainMenuDemoClick(sender, e);
            }
        }

        /// <summary>
        /// Comando de preferências clicado.
        /// </summary>
        private static void MainMenu_PreferencesClick(object sender, System.EventArgs e)
        {
            // Repassa o evento.
            if (MainMenuPreferencesClick != null)
            {
                MainMenuPreferencesClick(sender, e);
            }
        }

        /// <summary>
        /// Comando de ajuda clicado.
        /// </summary>
        private static void MainMenu_HelpClick(object sender, System.EventArgs e)
        {
            // Repassa o evento.
            if (MainMenuHelpClick != null)
            {
                MainMenuHelpClick(sender, e);
            }
        }

        /// <summary>
        /// Nodo do gráfico do twoScopes foi alterado.
        /// </summary>
        private static void PanelGraphicsOscilloscope_TriggerChanged(object sender, TriggerChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelGraphicsOscilloscopeTriggerChanged != null)
            {
                // The sender is whichever of the 2Ch, 4Ch or Demo oscilloscope graphics panels
                // raised it.
                PanelGraphicsOscilloscopeTriggerChanged(sender, e);
            }
        }

        /// <summary>
        /// Nodo do gráfico do twoSparkscopes foi alterado.
        /// </summary>
        private static void PanelGraphicsSparkscope_TriggerChanged(object sender, TriggerChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelGraphicsSparkscopeTriggerChanged != null)
            {
                // The sender is whichever sparkscope graphics panel raised it.
                PanelGraphicsSparkscopeTriggerChanged(sender, e);
            }
        }

        /// <summary>
        /// Nodo do gráfico do classicDistributor foi alterado.
        /// </summary>
        private static void PanelGraphicsDistributor_TriggerChanged(object sender, TriggerChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelGraphicsDistributorTriggerChanged != null)
            {
                // The sender is the distributor graphics panel or its demo.
                PanelGraphicsDistributorTriggerChanged(sender, e);
            }
        }

        /// <summary>
        /// Nodo do gráfico do wastedSpark2Ch foi alterado.
        /// </summary>
        private static void PanelGraphicsWastedSpark_TriggerChanged(object sender, TriggerChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelGraphicsWastedSparkTriggerChanged != null)
            {
                // The sender is whichever wasted-spark graphics panel raised it.
                PanelGraphicsWastedSparkTriggerChanged(sender, e);
            }
        }

        /// <summary>
        /// Nodo do gráfico do coilOnPlug2Ch foi alterado.
        /// </summary>
        private static void PanelGraphicsCoilOnPlug_TriggerChanged(object sender, TriggerChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelGraphicsCoilOnPlugTriggerChanged != null)
            {
                // The sender is whichever coil-on-plug graphics panel raised it.
                PanelGraphicsCoilOnPlugTriggerChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle do twoScopes foi ativado.
        /// </summary>
        private static void PanelControlOscilloscope_ActiveChanged(object sender, ActiveChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelControlOscilloscopeActiveChanged != null)
            {
                // Shared by the three oscilloscope control panels. The sender tells which one it
                // was.
                PanelControlOscilloscopeActiveChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle do acoplamento do twoScopes foi alterado para DC ou AC.
        /// </summary>
        private static void PanelControlOscilloscope_CouplingChanged(object sender, CouplingChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelControlOscilloscopeCouplingChanged != null)
            {
                PanelControlOscilloscopeCouplingChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle do twoScopes foi invertido.
        /// </summary>
        private static void PanelControlOscilloscope_InvertChanged(object sender, InvertChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelControlOscilloscopeInvertChanged != null)
            {
                PanelControlOscilloscopeInvertChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle do nível do twoScopes foi alterado.
        /// </summary>
        private static void PanelControlOscilloscope_SignalChanged(object sender, SignalChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelControlOscilloscopeSignalChanged != null)
            {
                PanelControlOscilloscopeSignalChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle do divisor de tempo do twoScopes foi alterado.
        /// </summary>
        private static void PanelControlOscilloscope_TimeChanged(object sender, TimeChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelControlOscilloscopeTimeChanged != null)
            {
                // Time changes from live and demo oscilloscope panels both arrive here.
                PanelControlOscilloscopeTimeChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle de modo de sincronização do twoScopes foi alterado.
        /// </summary>
        private static void PanelControlOscilloscope_SynchroChanged(object sender, SynchroChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelControlOscilloscopeSynchroChanged != null)
            {
                PanelControlOscilloscopeSynchroChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle do twoStreams foi ativado.
        /// </summary>
        private static void PanelControlStream_ActiveChanged(object sender, ActiveChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelControlStreamActiveChanged != null)
            {
                // Shared by the three stream control panels.
                PanelControlStreamActiveChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle do acoplamento do twoStreams foi alterado para DC ou AC.
        /// </summary>
        private static void PanelControlStream_CouplingChanged(object sender, CouplingChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelControlStreamCouplingChanged != null)
            {
                PanelControlStreamCouplingChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle do twoStreams foi invertido.
        /// </summary>
        private static void PanelControlStream_InvertChanged(object sender, InvertChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelControlStreamInvertChanged != null)
            {
                PanelControlStreamInvertChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle do nível do twoStreams foi alterado.
        /// </summary>
        private static void PanelControlStream_SignalChanged(object sender, SignalChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelControlStreamSignalChanged != null)
            {
                PanelControlStreamSignalChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle do divisor de tempo do twoStreams foi alterado.
        /// </summary>
        private static void PanelControlStream_TimeChanged(object sender, TimeChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelControlStreamTimeChanged != null)
            {
                PanelControlStreamTimeChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle do twoSlowVariables foi ativado.
        /// </summary>
        private static void PanelControlSlowVariable_ActiveChanged(object sender, ActiveChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelControlSlowVariableActiveChanged != null)
            {
                // Shared by the three slow-variable control panels.
                PanelControlSlowVariableActiveChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle do acoplamento do twoSlowVariables foi alterado para DC ou AC.
        /// </summary>
        private static void PanelControlSlowVariable_CouplingChanged(object sender, CouplingChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelControlSlowVariableCouplingChanged != null)
            {
                PanelControlSlowVariableCouplingChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle do twoSlowVariables foi invertido.
        /// </summary>
        private static void PanelControlSlowVariable_InvertChanged(object sender, InvertChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelControlSlowVariableInvertChanged != null)
            {
                PanelControlSlowVariableInvertChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle do nível do twoSlowVariables foi alterado.
        /// </summary>
        private static void PanelControlSlowVariable_SignalChanged(object sender, SignalChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelControlSlowVariableSignalChanged != null)
            {
                PanelControlSlowVariableSignalChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle do divisor de tempo do twoSlowVariables foi alterado.
        /// </summary>
        private static void PanelControlSlowVariable_TimeChanged(object sender, TimeChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelControlSlowVariableTimeChanged != null)
            {
                PanelControlSlowVariableTimeChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle do twoMultimeters foi ativado.
        /// </summary>
        private static void PanelControlMultimeter_ActiveChanged(object sender, ActiveChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelControlMultimeterActiveChanged != null)
            {
                // Shared by the three multimeter control panels.
                PanelControlMultimeterActiveChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle do nível do twoMultimeters foi alterado.
        /// </summary>
        private static void PanelControlMultimeter_SignalChanged(object sender, SignalChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelControlMultimeterSignalChanged != null)
            {
                PanelControlMultimeterSignalChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle do divisor de tempo do twoMultimeters foi alterado.
        /// </summary>
        private static void PanelControlMultimeter_TimeChanged(object sender, TimeChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelControlMultimeterTimeChanged != null)
            {
                PanelControlMultimeterTimeChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle do twoSparkscopes foi ativado.
        /// </summary>
        private static void PanelControlSparkscope_ActiveChanged(object sender, ActiveChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelControlSparkscopeActiveChanged != null)
            {
                // Shared by the three sparkscope control panels.
                PanelControlSparkscopeActiveChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle do acoplamento do twoSparkscopes foi alterado para DC ou AC.
        /// </summary>
        private static void PanelControlSparkscope_CouplingChanged(object sender, CouplingChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelControlSparkscopeCouplingChanged != null)
            {
                PanelControlSparkscopeCouplingChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle do twoSparkscopes foi invertido.
        /// </summary>
        private static void PanelControlSparkscope_InvertChanged(object sender, InvertChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelControlSparkscopeInvertChanged != null)
            {
                PanelControlSparkscopeInvertChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle do nível do twoSparkscopes foi alterado.
        /// </summary>
        private static void PanelControlSparkscope_SignalChanged(object sender, SignalChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelControlSparkscopeSignalChanged != null)
            {
                PanelControlSparkscopeSignalChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle do modo de sincronização do twoSparkscopes foi alterado.
        /// </summary>
        private static void PanelControlSparkscope_SynchroChanged(object sender, SynchroChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelControlSparkscopeSynchroChanged != null)
            {
                PanelControlSparkscopeSynchroChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle do divisor de tempo do twoSparkscopes foi alterado.
        /// </summary>
        private static void PanelControlSparkscope_TimeChanged(object sender, TimeChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelControlSparkscopeTimeChanged != null)
            {
                PanelControlSparkscopeTimeChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle do nível do classicDistributor foi alterado.
        /// </summary>
        private static void PanelControlDistributor_SignalChanged(object sender, SignalChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelControlDistributorSignalChanged != null)
            {
                // Shared by the distributor panel and its demo.
                PanelControlDistributorSignalChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle do classicDistributor foi invertido.
        /// </summary>
        private static void PanelControlDistributor_InvertChanged(object sender, InvertChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelControlDistributorInvertChanged != null)
            {
                PanelControlDistributorInvertChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle do modo de sincronização do classicDistributor foi alterado.
        /// </summary>
        private static void PanelControlDistributor_SynchroChanged(object sender, SynchroChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelControlDistributorSynchroChanged != null)
            {
                PanelControlDistributorSynchroChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle do divisor de tempo do classicDistributor foi alterado.
        /// </summary>
        private static void PanelControlDistributor_TimeChanged(object sender, TimeChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelControlDistributorTimeChanged != null)
            {
                PanelControlDistributorTimeChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle do nível do wastedSpark2Ch foi alterado.
        /// </summary>
        private static void PanelControlWastedSpark_SignalChanged(object sender, SignalChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelControlWastedSparkSignalChanged != null)
            {
                // Shared by the three wasted-spark control panels.
                PanelControlWastedSparkSignalChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle do wastedSpark2Ch foi invertido.
        /// </summary>
        private static void PanelControlWastedSpark_InvertChanged(object sender, InvertChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelControlWastedSparkInvertChanged != null)
            {
                PanelControlWastedSparkInvertChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle do modo de sincronização do wastedSpark2Ch foi alterado.
        /// </summary>
        private static void PanelControlWastedSpark_SynchroChanged(object sender, SynchroChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelControlWastedSparkSynchroChanged != null)
            {
                PanelControlWastedSparkSynchroChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle do divisor de tempo do wastedSpark2Ch foi alterado.
        /// </summary>
        private static void PanelControlWastedSpark_TimeChanged(object sender, TimeChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelControlWastedSparkTimeChanged != null)
            {
                PanelControlWastedSparkTimeChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle do nível do coilOnPlug2Ch foi alterado.
        /// </summary>
        private static void PanelControlCoilOnPlug_SignalChanged(object sender, SignalChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelControlCoilOnPlugSignalChanged != null)
            {
                // Shared by the three coil-on-plug control panels.
                PanelControlCoilOnPlugSignalChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle do coilOnPlug2Ch foi invertido.
        /// </summary>
        private static void PanelControlCoilOnPlug_InvertChanged(object sender, InvertChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelControlCoilOnPlugInvertChanged != null)
            {
                PanelControlCoilOnPlugInvertChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle do modo de sincronização do coilOnPlug2Ch foi alterado.
        /// </summary>
        private static void PanelControlCoilOnPlug_SynchroChanged(object sender, SynchroChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelControlCoilOnPlugSynchroChanged != null)
            {
                PanelControlCoilOnPlugSynchroChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle do divisor de tempo do coilOnPlug2Ch foi alterado.
        /// </summary>
        private static void PanelControlCoilOnPlug_TimeChanged(object sender, TimeChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelControlCoilOnPlugTimeChanged != null)
            {
                PanelControlCoilOnPlugTimeChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle de Iniciar/Parar do twoScopes foi clicado.
        /// </summary>
        private static void PanelToolsOscilloscope_StartStopClick(object sender, StartStopClickEventArgs e)
        {
            // Repassa o evento.
            if (PanelToolsOscilloscopeStartStopClick != null)
            {
                // Start/stop from the live and demo oscilloscope tools both arrive here. A
                // subscriber that starts real acquisition must check the sender.
                PanelToolsOscilloscopeStartStopClick(sender, e);
            }
        }

        /// <summary>
        /// Controle de Undo/Redo do twoScopes foi clicado.
        /// </summary>
        private static void PanelToolsOscilloscope_UndoRedoClick(object sender, UndoRedoClickEventArgs e)
        {
            // Repassa o evento.
            if (PanelToolsOscilloscopeUndoRedoClick != null)
            {
                PanelToolsOscilloscopeUndoRedoClick(sender, e);
            }
        }

        /// <summary>
        /// Comparar fase do twoScopes foi clicado.
        /// </summary>
        private static void PanelToolsOscilloscope_PhaseClick(object sender, System.EventArgs e)
        {
            // Repassa o evento.
            if (PanelToolsOscilloscopePhaseClick != null)
            {
                PanelToolsOscilloscopePhaseClick(sender, e);
            }
        }

        /// <summary>
        /// Salvar imagem do twoScopes foi clicado.
        /// </summary>
        private static void PanelToolsOscilloscope_SaveScreenClick(object sender, System.EventArgs e)
        {
            // Repassa o evento.
            if (PanelToolsOscilloscopeSaveScreenClick != null)
            {
                PanelToolsOscilloscopeSaveScreenClick(sender, e);
            }
        }

        /// <summary>
        /// Controle de ajuda do twoScopes foi clicado.
        /// </summary>
        private static void PanelToolsOscilloscope_HelpClick(object sender, System.EventArgs e)
        {
            // Repassa o evento.
            if (PanelToolsOscilloscopeHelpClick != null)
            {
                PanelToolsOscilloscopeHelpClick(sender, e);
            }
        }

        /// <summary>
        /// Controle de Iniciar/Parar do twoStreams foi clicado.
        /// </summary>
        private static void PanelToolsStream_StartStopClick(object sender, StartStopClickEventArgs e)
        {
            // Repassa o evento.
            if (PanelToolsStreamStartStopClick != null)
            {
                // Start/stop from the live and demo stream tools both arrive here.
                PanelToolsStreamStartStopClick(sender, e);
            }
        }

        /// <summary>
        /// Controle do fluxo do twoStreams foi alterado.
        /// </summary>
        private static void PanelToolsStream_FlowChanged(object sender, FlowChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelToolsStreamFlowChanged != null)
            {
                // Only stream tools raise this event.
                PanelToolsStreamFlowChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle de Undo/Redo do twoStreams foi clicado.
        /// </summary>
        private static void PanelToolsStream_UndoRedoClick(object sender, UndoRedoClickEventArgs e)
        {
            // Repassa o evento.
            if (PanelToolsStreamUndoRedoClick != null)
            {
                PanelToolsStreamUndoRedoClick(sender, e);
            }
        }

        /// <summary>
        /// Salvar imagem do twoStreams foi clicado.
        /// </summary>
        private static void PanelToolsStream_SaveScreenClick(object sender, System.EventArgs e)
        {
            // Repassa o evento.
            if (PanelToolsStreamSaveScreenClick != null)
            {
                PanelToolsStreamSaveScreenClick(sender, e);
            }
        }

        /// <summary>
        /// Controle de ajuda do twoStreams foi clicado.
        /// </summary>
        private static void PanelToolsStream_HelpClick(object sender, System.EventArgs e)
        {
            // Repassa o evento.
            if (PanelToolsStreamHelpClick != null)
            {
                PanelToolsStreamHelpClick(sender, e);
            }
        }

        /// <summary>
        /// Controle de Iniciar/Parar do twoSlowVariables foi clicado.
        /// </summary>
        private static void PanelToolsSlowVariable_StartStopClick(object sender, StartStopClickEventArgs e)
        {
            // Repassa o evento.
            if (PanelToolsSlowVariableStartStopClick != null)
            {
                // Start/stop from the live and demo slow-variable tools both arrive here.
                PanelToolsSlowVariableStartStopClick(sender, e);
            }
        }

        /// <summary>
        /// Salvar imagem do twoSlowVariables foi clicado.
        /// </summary>
        private static void PanelToolsSlowVariable_SaveScreenClick(object sender, System.EventArgs e)
        {
            // Repassa o evento.
            if (PanelToolsSlowVariableSaveScreenClick != null)
            {
                PanelToolsSlowVariableSaveScreenClick(sender, e);
            }
        }

        /// <summary>
        /// Controle de ajuda do twoSlowVariables foi clicado.
        /// </summary>
        private static void PanelToolsSlowVariable_HelpClick(object sender, System.EventArgs e)
        {
            // Repassa o evento.
            if (PanelToolsSlowVariableHelpClick != null)
            {
                PanelToolsSlowVariableHelpClick(sender, e);
            }
        }

        /// <summary>
        /// Controle de Iniciar/Parar do twoMultimeters foi clicado.
        /// </summary>
        private static void PanelToolsMultimeter_StartStopClick(object sender, StartStopClickEventArgs e)
        {
            // Repassa o evento.
            if (PanelToolsMultimeterStartStopClick != null)
            {
                // Start/stop from the live and demo multimeter tools both arrive here.
                PanelToolsMultimeterStartStopClick(sender, e);
            }
        }

        /// <summary>
        /// Salvar imagem do twoMultimeters foi clicado.
        /// </summary>
        private static void PanelToolsMultimeter_SaveScreenClick(object sender, System.EventArgs e)
        {
            // Repassa o evento.
            if (PanelToolsMultimeterSaveScreenClick != null)
            {
                PanelToolsMultimeterSaveScreenClick(sender, e);
            }
        }

        /// <summary>
        /// Controle de ajuda do twoMultimeters foi clicado.
        /// </summary>
        private static void PanelToolsMultimeter_HelpClick(object sender, System.EventArgs e)
        {
            // Repassa o evento.
            if (PanelToolsMultimeterHelpClick != null)
            {
                PanelToolsMultimeterHelpClick(sender, e);
            }
        }

        /// <summary>
        /// Controle de Iniciar/Parar do twoSparkscopes foi clicado.
        /// </summary>
        private static void PanelToolsSparkscope_StartStopClick(object sender, StartStopClickEventArgs e)
        {
            // Repassa o evento.
            if (PanelToolsSparkscopeStartStopClick != null)
            {
                // Start/stop from the live and demo sparkscope tools both arrive here.
                PanelToolsSparkscopeStartStopClick(sender, e);
            }
        }

        /// <summary>
        /// Controle de Undo/Redo do twoSparkscopes foi clicado.
        /// </summary>
        private static void PanelToolsSparkscope_UndoRedoClick(object sender, UndoRedoClickEventArgs e)
        {
            // Repassa o evento.
            if (PanelToolsSparkscopeUndoRedoClick != null)
            {
                PanelToolsSparkscopeUndoRedoClick(sender, e);
            }
        }

        /// <summary>
        /// Comparar fase do twoSparkscopes foi clicado.
        /// </summary>
        private static void PanelToolsSparkscope_PhaseClick(object sender, System.EventArgs e)
        {
            // Repassa o evento.
            if (PanelToolsSparkscopePhaseClick != null)
            {
                PanelToolsSparkscopePhaseClick(sender, e);
            }
        }

        /// <summary>
        /// Salvar imagem do twoSparkscopes foi clicado.
        /// </summary>
        private static void PanelToolsSparkscope_SaveScreenClick(object sender, System.EventArgs e)
        {
            // Repassa o evento.
            if (PanelToolsSparkscopeSaveScreenClick != null)
            {
                PanelToolsSparkscopeSaveScreenClick(sender, e);
            }
        }

        /// <summary>
        /// Controle de ajuda do twoSparkscopes foi clicado.
        /// </summary>
        private static void PanelToolsSparkscope_HelpClick(object sender, System.EventArgs e)
        {
            // Repassa o evento.
            if (PanelToolsSparkscopeHelpClick != null)
            {
                PanelToolsSparkscopeHelpClick(sender, e);
            }
        }

        /// <summary>
        /// Controle de Iniciar/Parar do classicDistributor foi clicado.
        /// </summary>
        private static void PanelToolsDistributor_StartStopClick(object sender, StartStopClickEventArgs e)
        {
            // Repassa o evento.
            if (PanelToolsDistributorStartStopClick != null)
            {
                // Start/stop from the distributor tools and their demo both arrive here.
                PanelToolsDistributorStartStopClick(sender, e);
            }
        }

        /// <summary>
        /// Controle de vista do classicDistributor foi alterado.
        /// </summary>
        private static void PanelToolsDistributor_ViewChanged(object sender, ViewChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelToolsDistributorViewChanged != null)
            {
                // View changes come from the distributor tools and their demo only.
                PanelToolsDistributorViewChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle de Undo/Redo do classicDistributor foi clicado.
        /// </summary>
        private static void PanelToolsDistributor_UndoRedoClick(object sender, UndoRedoClickEventArgs e)
        {
            // Repassa o evento.
            if (PanelToolsDistributorUndoRedoClick != null)
            {
                PanelToolsDistributorUndoRedoClick(sender, e);
            }
        }

        /// <summary>
        /// Salvar imagem do classicDistributor foi clicado.
        /// </summary>
        private static void PanelToolsDistributor_SaveScreenClick(object sender, System.EventArgs e)
        {
            // Repassa o evento.
            if (PanelToolsDistributorSaveScreenClick != null)
            {
                PanelToolsDistributorSaveScreenClick(sender, e);
            }
        }

        /// <summary>
        /// Controle de ajuda do classicDistributor foi clicado.
        /// </summary>
        private static void PanelToolsDistributor_HelpClick(object sender, System.EventArgs e)
        {
            // Repassa o evento.
            if (PanelToolsDistributorHelpClick != null)
            {
                PanelToolsDistributorHelpClick(sender, e);
            }
        }

        /// <summary>
        /// Controle de Iniciar/Parar do wastedSpark2Ch foi clicado.
        /// </summary>
        private static void PanelToolsWastedSpark_StartStopClick(object sender, StartStopClickEventArgs e)
        {
            // Repassa o evento.
            if (PanelToolsWastedSparkStartStopClick != null)
            {
                // Start/stop from all three wasted-spark tools panels arrives here.
                PanelToolsWastedSparkStartStopClick(sender, e);
            }
        }

        /// <summary>
        /// Controle de vista do wastedSpark2Ch foi alterado.
        /// </summary>
        private static void PanelToolsWastedSpark_ViewChanged(object sender, ViewChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelToolsWastedSparkViewChanged != null)
            {
                PanelToolsWastedSparkViewChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle de Undo/Redo do wastedSpark2Ch foi clicado.
        /// </summary>
        private static void PanelToolsWastedSpark_UndoRedoClick(object sender, UndoRedoClickEventArgs e)
        {
            // Repassa o evento.
            if (PanelToolsWastedSparkUndoRedoClick != null)
            {
                PanelToolsWastedSparkUndoRedoClick(sender, e);
            }
        }

        /// <summary>
        /// Salvar imagem do wastedSpark2Ch foi clicado.
        /// </summary>
        private static void PanelToolsWastedSpark_SaveScreenClick(object sender, System.EventArgs e)
        {
            // Repassa o evento.
            if (PanelToolsWastedSparkSaveScreenClick != null)
            {
                PanelToolsWastedSparkSaveScreenClick(sender, e);
            }
        }

        /// <summary>
        /// Controle de ajuda do wastedSpark2Ch foi clicado.
        /// </summary>
        private static void PanelToolsWastedSpark_HelpClick(object sender, System.EventArgs e)
        {
            // Repassa o evento.
            if (PanelToolsWastedSparkHelpClick != null)
            {
                PanelToolsWastedSparkHelpClick(sender, e);
            }
        }

        /// <summary>
        /// Controle de Iniciar/Parar do coilOnPlug2Ch foi clicado.
        /// </summary>
        private static void PanelToolsCoilOnPlug_StartStopClick(object sender, StartStopClickEventArgs e)
        {
            // Repassa o evento.
            if (PanelToolsCoilOnPlugStartStopClick != null)
            {
                // Start/stop from all three coil-on-plug tools panels arrives here.
                PanelToolsCoilOnPlugStartStopClick(sender, e);
            }
        }

        /// <summary>
        /// Controle de vista do coilOnPlug2Ch foi alterado.
        /// </summary>
        private static void PanelToolsCoilOnPlug_ViewChanged(object sender, ViewChangedEventArgs e)
        {
            // Repassa o evento.
            if (PanelToolsCoilOnPlugViewChanged != null)
            {
                PanelToolsCoilOnPlugViewChanged(sender, e);
            }
        }

        /// <summary>
        /// Controle de Undo/Redo do coilOnPlug2Ch foi clicado.
        /// </summary>
        private static void PanelToolsCoilOnPlug_UndoRedoClick(object sender, UndoRedoClickEventArgs e)
        {
            // Repassa o evento.
            if (PanelToolsCoilOnPlugUndoRedoClick != null)
            {
                PanelToolsCoilOnPlugUndoRedoClick(sender, e);
            }
        }

        /// <summary>
        /// Salvar imagem do coilOnPlug2Ch foi clicado.
        /// </summary>
        private static void PanelToolsCoilOnPlug_SaveScreenClick(object sender, System.EventArgs e)
        {
            // Repassa o evento.
            if (PanelToolsCoilOnPlugSaveScreenClick != null)
            {
                PanelToolsCoilOnPlugSaveScreenClick(sender, e);
            }
        }

        /// <summary>
        /// Controle de ajuda do coilOnPlug2Ch foi clicado.
        /// </summary>
        private static void PanelToolsCoilOnPlug_HelpClick(object sender, System.EventArgs e)
        {
            // Repassa o evento.
            if (PanelToolsCoilOnPlugHelpClick != null)
            {
                PanelToolsCoilOnPlugHelpClick(sender, e);
            }
        }

        #endregion
    }
}
