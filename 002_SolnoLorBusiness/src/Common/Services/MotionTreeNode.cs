/*
 * Builds and walks an in-memory tree of a meeting's motions. createMotionTree loads every motion
 * row into the static lst and the caller's dic. It then creates a root with a null motionID and
 * level -1, whose children are built recursively by matching father_motion_id to the parent's
 * motionID. Because lst is static, all instances share the last loaded meeting, and building
 * another tree replaces it. The other methods read the finished tree: parent links give ancestors
 * and the root, childList gives descendants, and lookups by ID or number search from the root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolnoLor.Business.DAO.Common;
using SolnoLor.Business.Entity.Common;
using SolnoLor.Business.DAO.MTGInfo;
using SolnoLor.Business.Entity.MTGInfo;

namespace SolnoLor.Business.Common.Services
{
    /// <summary>
    /// 以motion_info_node_table表内容构成的议案树
    /// </summary>
    public class MotionTreeNode
    {
        /// <summary>
        /// motion_type of a cumulative motion (Constant.MotionType.Cumulative)
        /// </summary>
        public const int NUMBER_TWO = (int)Constant.MotionType.Cumulative;

        /// <summary>
        /// Null only on the root built by createMotionTree. Child matching and findTopParentMotion
        /// depend on that.
        /// </summary>
        public string motionID
        {
            get;
            set;
        }

        public string motionNO
        {
            get;
            set;
        }

        /// <summary>
        /// The root is -1, top motions are 0, and each deeper node is one more than its parent.
        /// </summary>
        public int level
        {
            get;
            set;
        }

        public MTGInfoMotionInfoNodeEntity info
        {
            get;
            set;
        }

        public MotionTreeNode parentNode
        {
            get;
            set;
        }

        /// <summary>
        /// Null rather than empty when a node has no children. Readers check for both.
        /// </summary>
        protected List<MotionTreeNode> childList
        {
            get;
            set;
        }

        // 与股大会无关的树按議案
        public Dictionary<string, MTGInfoMotionInfoNodeEntity> dic = new Dictionary<string, MTGInfoMotionInfoNodeEntity>();

        // 本会议全议案
        public static List<MTGInfoMotionInfoNodeEntity> lst
        {
            get;
            set;
        }

        public string meetingId
        {
            get;
            set;
        }

        /// <summary>
        /// 议案树创建
        /// </summary>
        /// <param name="meeting_id"></param>
        /// <returns></returns>
        public MotionTreeNode createMotionTree(string meeting_id)
        {
            // 议案树数据库取得
            MTGInfoMotionInfoNodeDAO motionDao = new MTGInfoMotionInfoNodeDAO();
            meetingId = meeting_id;
            // Overwrites the static list shared by every node. createchildList reads it during the
            // recursion below, so it must be set before root.childList is built.
            lst = motionDao.GetInfoMotionInfoNodeList(meetingId);
            // 与股大会无关的树按議案
            foreach (MTGInfoMotionInfoNodeEntity temp in lst)
            {
                // Fills dic on the instance that called this method, not on the returned root. A
                // repeated motion_id makes Add throw, which ends the build before any root is
                // returned.
                dic.Add(temp.motion_id, temp);
            }
            // 创建树
            MotionTreeNode root = new MotionTreeNode();
            root.motionID = null;
            root.motionNO = null;
            // Level -1 here makes top motions level 0 through parent.level + 1.
            root.level = -1;
            root.info = null;
            root.parentNode = null;
            root.childList = createchildList(root);
            return root;
        }

        // 通过当前节点的内容，创建其下级全部节点:深度优先
        protected List<MotionTreeNode> createchildList(MotionTreeNode parent)
        {
            List<MotionTreeNode> retlst = null;

            //取得notion_no对应的父节点为parent_no值的节点
            List<MTGInfoMotionInfoNodeEntity> list = new List<MTGInfoMotionInfoNodeEntity>();
            MTGInfoMotionInfoNodeDAO infoMotionInfoNodeDAO = new MTGInfoMotionInfoNodeDAO();
            // Top motions are the rows whose father_motion_id equals null, which is the root's
            // motionID. Each call rescans all of lst.
            list = lst.Where(n => n.father_motion_id == parent.motionID).ToList();
            if (list == null || list.Count == 0)
            {
                // Returns null, not an empty list, when the parent has no children.
                return retlst;
            }

            //创建下级节点列表
            retlst = new List<MotionTreeNode>();

            // Only the root has no parentNode, so this branch runs for top motions alone. They
            // also get mutex_group_motion_id_list loaded when group_id is set.
            if (parent.parentNode == null)
            {
                foreach (MTGInfoMotionInfoNodeEntity vo in list)
                {
                    MotionTreeNode node = new MotionTreeNode();
                    node.parentNode = parent;
                    node.motionID = vo.motion_id;
                    node.motionNO = vo.motion_no;
                    node.level = parent.level + 1;
                    node.info = vo;

                    if (!string.IsNullOrEmpty(node.info.group_id))
                    {
                        List<String> list2 = infoMotionInfoNodeDAO.GetMutexGroupMotionIdList(node.info.group_id, meetingId);
                        node.info.mutex_group_motion_id_list = list2;
                    }

                    // Depth-first: a node's whole subtree is built before its next sibling, and
                    // siblings keep their lst order.
                    node.childList = createchildList(node);
                    retlst.Add(node);
                }
            }
            else {
                foreach (MTGInfoMotionInfoNodeEntity vo in list)
                {
                    //创建节点
                    MotionTreeNode node = new MotionTreeNode();
                    node.parentNode = parent;
                    node.motionID = vo.motion_id;
                    node.motionNO = vo.motion_no;
                    node.level = parent.level + 1;
                    node.info = vo;
                    // 递归循环生成所有下级节点
                    node.childList = createchildList(node);
                    retlst.Add(node);
                }
            }

            return retlst;
        }

        /// <summary>
        ///  当前节点是否为叶子节点
        /// </summary>
        /// <returns></returns>
        public bool isLeaf()
        {
            // Treats both a null and an empty childList as a leaf.
            if (childList == null || childList.Count == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 含树中的当前节点是否为根节点
        /// </summary>
        /// <returns></returns>
        public bool isRoot()
        {
            if (this.parentNode == null)
            {
                return true;
            }
            return false;
        }

        // 检查当前对象是否含自己的子节点
        public bool ExistChildNode(string motionID)
        {
            bool isExist = false;
            // 循环节点
            foreach (MotionTreeNode tempNode in childList ?? new List<MotionTreeNode>())
            {
                // 子节点中找到对应的motion
                if (tempNode.motionID == motionID)
                {
                    isExist = true;
                    break;
                }
            }
            return isExist;
        }

        // 取得子节点列表
        public List<MotionTreeNode> getChildList()
        {
            return childList;
        }



        // 取得兄弟节点数量
        public int GetBrotherNodeCount()
        {
            // 非根节点判官是否兄弟节点数
            if (this.parentNode != null)
            {
                // 兄弟节点为0
                if (this.parentNode.getChildList() == null)
                {
                    // The count includes this node, so a parent with three children gives 3. The
                    // root, or a parent whose list is null, gives 1.
                    return 1;
                }
                else
                {
                    // 兄弟节点数量
                    return this.parentNode.getChildList().Count;
                }
            }
            else
            {
                return 1;
            }
        }

        // 取得节点的兄弟节点列表

        public List<MotionTreeNode> GetGetBrotherNode()
        {
            // Null for the root; otherwise the parent's own list, which also contains this node.
            List<MotionTreeNode> ret = null;
            // 非根节点取得兄弟节点
            if (this.parentNode != null)
            {
                ret = this.parentNode.getChildList();
            }
            return ret;
        }

        // 取得子节点数量
        public int GetChildNodeCount()
        {
            // 子节点数量
            if (childList != null)
            {
                return this.childList.Count;
            }
            else
            {
                return 0;
            }
        }

        // 通过节入查找当前树中下级是否有此节点
        public MotionTreeNode findJuninorNodeById(String id)
        {
            // 递归头
            if (motionID == id)
            {
                // Checks this node first, then each child's subtree in order, and returns the
                // first match. A null id matches the root.
                return (this);
            }

            // 当为叶子节点时，不能向下调查了
            if (isLeaf())
            {
                return null;
            }

            // 子节点循环
            int size = childList.Count;
            for (int i = 0; i < size; i++)
            {
                MotionTreeNode node = (MotionTreeNode)childList.ElementAt(i);
                MotionTreeNode result = node.findJuninorNodeById(id);
                if (result != null)
                {
                    return result;
                }
            }
            return null;
        }


        // 通过motionNO查找当前树中下级节点
        public MotionTreeNode findJuninorNodeByMotionNO(String no)
        {
            // 递归头
            if (motionNO == no)
            {
                // Same walk as findJuninorNodeById but on motionNO. A null number matches the root
                // before any child.
                return (this);
            }

            // 当为叶子节点时，不能向下调查了
            if (isLeaf())
            {
                return null;
            }

            // 子节点循环
            int size = childList.Count;
            for (int i = 0; i < size; i++)
            {
                MotionTreeNode node = (MotionTreeNode)childList.ElementAt(i);
                MotionTreeNode result = node.findJuninorNodeByMotionNO(no);
                if (result != null)
                {
                    return result;
                }
            }
            return null;
        }

        // 取得直属上级节点
        public MotionTreeNode getParentNode()
        {
            return parentNode;
        }

        // 取得所有上级节点
        public List<MotionTreeNode> getElders()
        {
            // 最终返回结果
            ListExtA<MotionTreeNode> retList = new ListExtA<MotionTreeNode>();
            // Recurses upward and appends each parent after its own elders, so the list runs from
            // the root down. For a level-1 node it is [root, its level-0 parent].
            MotionTreeNode parent = getParentNode();
            if (parent == null)
            {
                return retList;
            }

            // 递归进行,先返回根节点
            retList.AddAll(parent.getElders());

            // 追加上级节点
            retList.Add(parent);
            return retList;
        }

        // 返回所有下级节点
        public List<MotionTreeNode> getJuniors()
        {
            // 最终返回结果
            ListExtA<MotionTreeNode> retList = new ListExtA<MotionTreeNode>();
            // Pre-order: each child is added before its descendants. For example, children A (with
            // child A1) and B give [A, A1, B].
            List<MotionTreeNode> childs = getChildList();
            if (childs == null)
            {
                return retList;
            }

            // 取当前对象的全部子节点
            int size = childs.Count;
            for (int i = 0; i < size; i++)
            {
                // 子节点继续往下
                MotionTreeNode temp = (MotionTreeNode)childs.ElementAt(i);
                retList.Add(temp);
                retList.AddAll(temp.getJuniors());
            }

            return retList;
        }

        // 返回所有上级节点:不含根
        public List<MotionTreeNode> getEldersNoRoot()
        {
            // 最终返回结果
            List<MotionTreeNode> retList = getElders();

            // 去头
            if (retList.Count() > 0)
                retList.RemoveAt(0);

            // getElders puts the root at index 0 whenever there is any elder, so the list now
            // starts at the top motion. A root or a top motion gets an empty list.
            return retList;
        }

        // 返回所有下级节点：含本身
        public List<MotionTreeNode> getJuniorsIncludeSelf()
        {
            // 最终返回结果
            List<MotionTreeNode> retList = getJuniors();

            //结果追加本身
            retList.Add(this);

            // The node itself is appended after all its descendants, not placed first.
            return retList;
        }

        // 返回当前树中根节点
        public MotionTreeNode findRootNode()
        {
            // 走到最上面的上级
            if (parentNode == null)
            {
                return this;
            }

            // 递归继续向上
            return parentNode.findRootNode();
        }



        // 通过节入查找树中是否有此节点
        public MotionTreeNode findNodeById(String id)
        {
            // 递归头
            if (motionID == id)
            {
                // Checks this node, then searches the whole tree from its root, so any node can
                // find any other. A root with no children yields null.
                return (this);
            }

            // 查找全议案树
            MotionTreeNode root = findRootNode();
            if (root.isLeaf())
            {
                return null;
            }
            return root.findJuninorNodeById(id);
        }

        // 通过motionNO查找树中的节点
        public MotionTreeNode findNodeByMotionNO(String no)
        {
            // 递归头
            if (motionNO == no)
            {
                // Same as findNodeById but matches motionNO.
                return (this);
            }

            // 查找全议案树
            MotionTreeNode root = findRootNode();
            if (root.isLeaf())
            {
                return null;
            }
            return root.findJuninorNodeByMotionNO(no);
        }





        // 查找最顶Parent Motion，区别于findNodeByMotionNO
        public MotionTreeNode findTopParentMotion()
        {
            // 不调查根节点
            if (this.motionID == null)
            {
                // The root has no top motion. Otherwise this climbs until the parent is the root,
                // so a level-2 node returns its level-0 ancestor.
                return null;
            }
            // 一级节点上级就是根节点
            if (this.parentNode.motionID == null)
            {
                return this;
            }
            return this.parentNode.findTopParentMotion();
        }

        // 是否是最顶层议案
        public Boolean isRootMotionNode()
        {
            Boolean ret = false;
            // True for a top motion, which is a non-root node whose row has no father_motion_id.
            // The root returns false because the parentNode check comes first, before its null
            // info is read.
            if (this.parentNode != null && string.IsNullOrEmpty(info.father_motion_id))
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// 深度优先遍历
        /// </summary>
        /// <param name="stepbef">先序遍历回调方法</param>
        /// <param name="stepafter">后序遍历回调方法</param>
        public void depthtraverse(OneStepTravers stepbef, OneStepTravers stepafter)
        {
            // 先序
            if (stepbef != null)
                stepbef(this);

            // 递归
            if (this.childList != null)
            {
                // 子节点再先序遍历
                int size = this.childList.Count;
                for (int i = 0; i < size; i++)
                {
                    // The same callbacks are passed down, so stepbef sees parents before children
                    // and stepafter sees children before parents. The int each callback returns is
                    // ignored.
                    this.childList.ElementAt(i).depthtraverse(stepbef, stepafter);
                }
            }

            // 后序
            if (stepafter != null)
                stepafter(this);
        }

        // 单步遍历的回调函数原形
        public delegate int OneStepTravers(MotionTreeNode node);
    }
}
