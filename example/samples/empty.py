width = 4
height = __1__
area = __2__
print("area:", __3__)
