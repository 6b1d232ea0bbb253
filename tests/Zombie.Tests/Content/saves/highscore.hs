Survivor @ kyla.lvl
100
