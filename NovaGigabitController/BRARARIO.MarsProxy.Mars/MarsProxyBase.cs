/*
 * Declares callbacks that receive one connected Equipment or the list of all connected equipment.
 */
using System.Collections.Generic;
using BRARARIO.MarsProxy.Mode;

namespace BRARARIO.MarsProxy.Mars
{
    public delegate void OnComplateConnectControllerEventHandler(Equipment equipment);

    public delegate void OnComplateConnectAllControllerEventHandler(List<Equipment> equipments);
}
