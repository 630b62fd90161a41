/*
 * Builds an explorer entity item from an XML node under a parent group. The constructor loads the
 * node's data, keeps the node's XML position and the parent's directory, and registers the item
 * with the explorer controller under the parent's full path plus its name. Any exception while
 * loading is caught and sent as an unconformity notification carrying the item's ID, the parent
 * path and the node's file.
 */
using System;
using SymeZa.Explorador.Unconformities;
using SymeZa.Notification;

namespace SymeZa.Explorador
{
public class EntidadeExp : ItemExplorador, XML.INodoSerialize
{
    public EntidadeExp(XML.Nodo nodo, GrupoExp pai) : base(pai)
    {
      RecuperarDoNodo(nodo);
    }

    public void RecuperarDoNodo(XML.Nodo nodo)
    {
      try {
        Carregar(nodo);
        this.OrdemXml = nodo.Index;
        this.Diretorio = Pai.Diretorio;
        ExploradorCtrl.GetExploradorCtrl().AlimentarListas(ExploradorCtrl.GetExploradorCtrl().GetCaminhoCompleto(Pai, false) + Nome, this);
      } catch(Exception e) {
        TryLoadEntityListLibrarySysUnconformity unconformityPassage = new TryLoadEntityListLibrarySysUnconformity(e, this);
        unconformityPassage.ItemID = this.Def;
        unconformityPassage.ParentPath = ExploradorCtrl.GetExploradorCtrl().GetCaminhoCompleto(Pai, false);
        unconformityPassage.FilePath = nodo.CaminhoArquivo;
        Notificator.GetNotificator().SendUnconformityNotification(unconformityPassage);
        unconformityPassage = null;
      }
    }

    public XML.Nodo SalvarParaNodo()
    {
      return null;
    }
  }
}
