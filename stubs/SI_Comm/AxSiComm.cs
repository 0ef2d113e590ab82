// Stand-in for the SPORTident communication ActiveX control (AxSI_Comm.AxSiComm), a device
// driver control that does not exist here. It plays the station: InsertCard puts a card on the
// open station, which raises ReceiveComplete with the card's insertion command ("E5", "E6" or
// "E8"); each Read_* then loads that card into the SiC_ members and raises its read-out
// completion ("B1", "E1" or "EF"), as the control does once a card is read.
using System;
using SI_Comm;

namespace AxSI_Comm
{
    public class __SiComm_ReceiveCompleteEvent
    {
        public string command;

        public __SiComm_ReceiveCompleteEvent(string command)
        {
            this.command = command;
        }
    }

    public class __SiComm_ErrorEvent
    {
        public string description;

        public __SiComm_ErrorEvent(string description)
        {
            this.description = description;
        }
    }

    public delegate void __SiComm_ReceiveCompleteEventHandler(object sender, __SiComm_ReceiveCompleteEvent e);
    public delegate void __SiComm_ErrorEventHandler(object sender, __SiComm_ErrorEvent e);

    public class AxSiComm
    {
        private class Card
        {
            public string Number, StartTime, FinishTime;
            public int[] Codes;
            public string[] Times;
        }

        private Card _insertedCard;
        private Card _readCard;

        public event __SiComm_ReceiveCompleteEventHandler ReceiveComplete;
        public event __SiComm_ErrorEventHandler Error;

        public bool PortOpen { get; set; }

        public void Initialize(ref object comPort, ref object baudRate, ms_Type mode, string options)
        {
        }

        public void SetModeDirect()
        {
        }

        public void BeepIfStationReady(ref object beep)
        {
        }

        public void BeepIfCardReady()
        {
        }

        /// <summary>
        /// Puts a card on the station: its insertion command ("E5", "E6" or "E8"), number, start and
        /// finish times "HH:mm:ss" (empty when not punched), and its punches as codes and times.
        /// </summary>
        public void InsertCard(string insertionCommand, int cardNumber, string startTime, string finishTime, int[] punchCodes, string[] punchTimes)
        {
            if (!PortOpen)
                return;
            _insertedCard = new Card { Number = cardNumber.ToString(), StartTime = startTime, FinishTime = finishTime, Codes = punchCodes, Times = punchTimes };
            Raise(insertionCommand);
        }

        public void Read_SiC_5()
        {
            ReadOut("B1");
        }

        public void Read_SiC_6(Card6Read_Type readType)
        {
            ReadOut("E1");
        }

        public void Read_SiC_CardX(CardXCardRead_Type readType)
        {
            ReadOut("EF");
        }

        public string SiC_No { get { return _readCard.Number; } }
        public string SiC_StartTime { get { return _readCard.StartTime; } }
        public string SiC_FinishTime { get { return _readCard.FinishTime; } }
        public string SiC_PunchingCounter { get { return _readCard.Codes.Length.ToString(); } }

        public string get_SiC_PunchingTimes(short index)
        {
            return _readCard.Times[index - 1];
        }

        public string get_SiC_PunchingCodeNumbers(short index)
        {
            return _readCard.Codes[index - 1].ToString();
        }

        private void ReadOut(string completionCommand)
        {
            if (_insertedCard == null)
            {
                if (Error != null)
                    Error(this, new __SiComm_ErrorEvent("No card on the station"));
                return;
            }
            _readCard = _insertedCard;
            _insertedCard = null;
            Raise(completionCommand);
        }

        private void Raise(string command)
        {
            if (ReceiveComplete != null)
                ReceiveComplete(this, new __SiComm_ReceiveCompleteEvent(command));
        }
    }
}
